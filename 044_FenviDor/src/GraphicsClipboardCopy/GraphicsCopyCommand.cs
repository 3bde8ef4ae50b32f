/*
 * Copies the selected design items to the graphics clipboard as cloned graphics, together with
 * project context. Execute stops when the collection from KEoy6h7gjF is empty. Otherwise
 * CopyToClipboard aborts if any item lacks a parent, resolves each item to its graphic and sorts
 * by ZIndex. It then walks the graphics through AddOperationRecord, which fills the shared static
 * OperationRecordDAL.OperationRecordCopyIds list after CopyToClipboard has cleared it. Next it
 * builds device, project, text library, graph library and language additions from the HMI project
 * and hands the clones, these additions and the caller's data to the clipboard service, reporting
 * clipboard failures through the message service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.DBModel;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesigner.GraphicsClipboard.Addition;
using FenviDor.Hmi;
using FenviDor.Hmi.Project;
using ICSharpCode.WpfDesign;

namespace GraphicsClipboardCopy
{
    /// <summary>
    /// 将图形复制到剪切板的命令。
    /// </summary>
    class GraphicsCopyCommand: AlignmentContext.ClipboardCommandBase
    {
        /// <summary>
        /// Caller-supplied entries, appended after the five built-in additions on each copy; the
        /// constructor rejects null.
        /// </summary>
        readonly IEnumerable<AdditionalData> additionalDatas;
        /// <summary>
        /// Used only to show the copy-failed error when the clipboard throws
        /// GraphicsClipboardException.
        /// </summary>
        readonly IMessageService messageService;
        /// <summary>
        /// Resolves the resource key of that error into display text.
        /// </summary>
        readonly IStringParser stringParser;
        
        /// <summary>
        /// 设置剪切板中图形
        /// </summary>
        /// <param name="additionalDatas">附加数据</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetClipboardGraphics(IEnumerable<AdditionalData> additionalDatas)
        {
            // Builds a command over the items returned by JPjygGyv7I, using the global message and
            // string services, and runs it at once; the command object is not kept.
            new GraphicsCopyCommand(AlignmentContext.ClipboardCommandBase.JPjygGyv7I(), additionalDatas, FenviDor.Services.Fs.MessageService, FenviDor.Services.Fs.StringParser).Execute();
        }

        /// <summary>
        /// 克隆图形列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static IEnumerable< IGraphic > CloneGraphics(IEnumerable<IGraphic> graphicses)
        {
            // Select is deferred, so each Clone runs only when the sequence is enumerated. Null
            // entries stay null, and a clone that is not an IGraphic also becomes null through the
            // as cast.
            return ( graphicses.Select( graphics => graphics!= null ? graphics.Clone()  as IGraphic : null ) );
        }

        /// <summary>
        /// 创建一个 GraphicsCopyCommand 实例。
        /// </summary>
        /// <param name="items"><see cref="GraphicsCopyCommand"/>所要处理的图形设计项。</param>
        /// <param name="additionalDatas">附加数据列表。</param>
        /// <param name="messageService">提示服务</param>
        /// <param name="stringParser">用于解析资源字符串</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GraphicsCopyCommand( 
			ICollection<DesignItem> items, 
			[NotNull] IEnumerable<AdditionalData> additionalDatas,
			[NotNull] IMessageService messageService,
			[NotNull] IStringParser stringParser
			)
            : base( items )
        {
            // The three dependencies are rejected when null; items goes to the base constructor
            // without a check here.
            if( additionalDatas == null )
            {
                throw new ArgumentNullException("additionalDatas");
            }
            if( messageService == null )
            {
                throw new ArgumentNullException("messageService");
            }
            if( stringParser == null )
            {
                throw new ArgumentNullException("stringParser");
            }
			this.additionalDatas = additionalDatas;
            this.messageService = messageService;
            this.stringParser = stringParser;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Execute()
        {
            // With nothing to copy this is a no-op: the clipboard and the static record state keep
            // their previous contents.
            if( this.KEoy6h7gjF().Count <= 0 )
            { // Items.Count
                return;
            }

            this.CopyToClipboard();
        }

        /// <summary>
        /// 将图形加入剪切板
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyToClipboard()
        {
            // The provider maps each design item to its IGraphic; it is fetched from the services
            // of KSIVbPNqBD().
            IGraphicsProvider graphicsProvider = FenviDor.GraphicsDesigner.ServiceContainerExtension.GetGraphicsProvider(this.KSIVbPNqBD().Services);

            // 设计项没有父项则返回
            foreach(DesignItem designItem in this.KEoy6h7gjF())
            {
                // A single parentless item aborts the whole copy. The check runs before any static
                // state changes, so RecordComponentMap and OperationRecordCopyIds stay as they
                // were.
                if(designItem.Parent == null)
                {
                    return;
                }
            }

            // 按ZIndex排序图形
            IGraphic[] graphicses = 
                this.KEoy6h7gjF().Select( designItem => graphicsProvider.GetGraphic(designItem) ).OrderBy( graphic => graphic.ZIndex).ToArray();

            // This static map is read by the paste command and is replaced on every copy that
            // passes the parent check.
            GraphicsPaste.PasteGraphicsCommand.RecordComponentMap = FenviDor.DAL.OperationRecordDAL.GetAllOperationRecordComponentData();

            // 记录非操作记录的拷贝编号
            FenviDor.DAL.OperationRecordDAL.OperationRecordCopyIds.Clear();

            // 追加操作记录的图形
            foreach(IGraphic graphic in graphicses)
            {               
                // Records are collected from the uncloned graphics in ZIndex order, so
                // OperationRecordCopyIds follows the same order as the clipboard content.
                AddOperationRecord(graphic);
                if(graphic == null)
                {
                    return;
                }
            }

            // 获取图形列表
            IEnumerable<IGraphic> graphicsCollection = CloneGraphics(graphicses);

            // 如果工程为 null 则返回
            var projectContext = (lihMLJQDpOoMH5yZ4RV.ProjectContext)FenviDor.GraphicsDesigner.ServiceContainerExtension.f89JdYEcYI(this.KSIVbPNqBD().Services);
            // Both casts are hard casts: a Project or ProjectContext of another type throws
            // InvalidCastException. Only a null final ProjectContext reaches the early return
            // below, and by then the record list has already been rebuilt.
            IHmiProject hmiProject = (IHmiProject)((FenviDor.Model.ModelBase<FenviDor.Project.FsProject>)projectContext.Project).ProjectContext;
            if(hmiProject == null)
            {
                return;
            }
            // Local and recipe device ids, the device type map and an Id-to-DeviceId map are taken
            // from the current project for DeviceAddition.
            var guidDevice = hmiProject.Services.DeviceService.GetLocalDeviceId();
            var recipeGuid = hmiProject.Services.DeviceService.GetRecipeDeviceId();
            var myDeviceDic = hmiProject.Services.DeviceService.GetDeviceTypes();
            // ToDictionary throws on duplicate Id values. This happens outside the try block, so
            // it is not turned into the copy-failed message.
            var dicUid2DeviceId = hmiProject.Services.DeviceService.GetDeviceCoreInfos().ToDictionary(d => d.Id, d => d.DeviceId);
            // 设备地址信息拷贝
            DeviceAddition deviceInfoAddition = new DeviceAddition(guidDevice, recipeGuid, myDeviceDic,dicUid2DeviceId);

            // 设置元件和工程名不重复的ID
            ProjectAddition projectAddition = new ProjectAddition((string)hmiProject.ProjectInformation.FileName,FenviDor.Services.Fs.ProductInformation.FullVersion);

            // 文本库信息
            TextLibraryAddition textLibraryAddition = new TextLibraryAddition(graphicses, hmiProject);

            // 相关控件用到的图库信息
            GraphLibraryAddition graphLibraryAddition = new GraphLibraryAddition(graphicses, hmiProject);
            
            // 语言配置
            LanguageConfigurationAddition languageConfigurationAddition = new LanguageConfigurationAddition(hmiProject);

            // Only SetGraphics is guarded; the additions above are built beforehand, so an
            // exception from their constructors propagates.
            try
            {
                // The five built-in additions always come first, each keyed by its own type,
                // followed by the caller's entries via Concat. A caller entry of one of these
                // types therefore comes after the built-in one.
                FenviDor.GraphicsDesigner.ServiceContainerExtension.GetGraphicsClipboard(this.KSIVbPNqBD().Services).SetGraphics(graphicsCollection, new AdditionalData
                    []
                                                                           {
                                                                               new AdditionalData(typeof(DeviceAddition), deviceInfoAddition),
                                                                               new AdditionalData(typeof(ProjectAddition), projectAddition),
                                                                               new AdditionalData(typeof(TextLibraryAddition), textLibraryAddition),
                                                                               new AdditionalData(typeof(GraphLibraryAddition), graphLibraryAddition),
                                                                               new AdditionalData(typeof(LanguageConfigurationAddition), languageConfigurationAddition),
                                                                           }.Concat(this.additionalDatas ));
            }
            catch ( GraphicsClipboardException )
            {
                // Only GraphicsClipboardException becomes a user message; any other exception from
                // SetGraphics propagates to the caller.
                this.messageService.ShowError( 
					stringParser.Parse(
						"${res:Designer_CopyFailed}"
						)
					);
            }
        }



        /// <summary>
        /// 将操作记录加入剪切板
        /// </summary>
        /// <param name="graphic">被复制或剪切的图形</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddOperationRecord(IGraphic graphic)
        {
            // 图形没有唯一编号，则跳过
            if(graphic.UniqueId == Guid.Empty)
            {
                // A graphic without a unique id gets no record; for a group this also means its
                // children are not visited.
                return;
            }

            // 增加开关切换:操作记录拷贝信息
            if(GraphicTypes.SwitchChange.Equals(graphic.GraphicType)) 
            {
                // Each branch casts after matching GraphicType. If the cast fails the method
                // returns, which also skips every later branch for this graphic.
                FenviDor.Components.Parts.SwitchChangePart.SwitchChangeInfo notdefinedswitchChange = graphic as FenviDor.Components.Parts.SwitchChangePart.SwitchChangeInfo;

                if (notdefinedswitchChange == null)
                {
                    return;
                }

                // Every branch fills the same five fields: the unique id as a string, the type as
                // a string, the name with id, the display name and the window id.
                OperationRecordCopyInfo frmRecipeInfo = new OperationRecordCopyInfo();
                frmRecipeInfo.ComponentId         = notdefinedswitchChange.UniqueId.ToString();
                frmRecipeInfo.GraphicType         = notdefinedswitchChange.GraphicType.ToString();
                frmRecipeInfo.Name                = notdefinedswitchChange.ComponentNameWithId;
		        frmRecipeInfo.FullName            = notdefinedswitchChange.DisplayName;
                frmRecipeInfo.WindowId            = notdefinedswitchChange.WindowId;
			
                // Appends to the static list that CopyToClipboard clears before the record pass.
                FenviDor.DAL.OperationRecordDAL.OperationRecordCopyIds.Add(frmRecipeInfo);
            }
            
            // 增加滑动开关:操作记录拷贝信息
            if(GraphicTypes.Sliding.Equals(graphic.GraphicType))
            {
                FenviDor.Components.Parts.SlidingPart.SlidingInfo sliding = graphic as FenviDor.Components.Parts.SlidingPart.SlidingInfo;

                if (sliding == null)
                {
                    return;
                }

                OperationRecordCopyInfo slidingInfo = new OperationRecordCopyInfo();
                slidingInfo.ComponentId         = sliding.UniqueId.ToString();
                slidingInfo.GraphicType         = sliding.GraphicType.ToString();
                slidingInfo.Name                = sliding.ComponentNameWithId;
		        slidingInfo.FullName            = sliding.DisplayName;
                slidingInfo.WindowId            = sliding.WindowId;
			
                FenviDor.DAL.OperationRecordDAL.OperationRecordCopyIds.Add(slidingInfo);
            }
            
            // 增加单选按钮:操作记录拷贝信息
            if(GraphicTypes.SingleSelector.Equals(graphic.GraphicType))
            {
                var singleSelector = graphic as FenviDor.Components.Parts.SingleSelectorPart.SingleSelectorInfo;

                if (singleSelector == null)
                {
                    return;
                }

                OperationRecordCopyInfo singleSelectorInfo = new OperationRecordCopyInfo();
                singleSelectorInfo.ComponentId         = singleSelector.UniqueId.ToString();
                singleSelectorInfo.GraphicType         = singleSelector.GraphicType.ToString();
                singleSelectorInfo.Name                = singleSelector.ComponentNameWithId;
		        singleSelectorInfo.FullName            = singleSelector.DisplayName;
                singleSelectorInfo.WindowId            = singleSelector.WindowId;
			
                FenviDor.DAL.OperationRecordDAL.OperationRecordCopyIds.Add(singleSelectorInfo);
            }
            
            // 增加数值:操作记录拷贝信息
            if(GraphicTypes.NumericChar.Equals(graphic.GraphicType))
            {
                var numericChar = graphic as FenviDor.Components.Parts.NumericCharPart.NumericCharInfo;

                if (numericChar == null)
                {
                    return;
                }

                // Numeric fields are recorded only in the two add/subtract operation modes; any
                // other mode produces no record.
                if(numericChar.NormalData.OperationAttrib.Equals(FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.AddOrSubtract) ||
                    numericChar.NormalData.OperationAttrib.Equals(FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.AddOrSubtractOnMagnitude)) // 操作属性为加减模式时才记录
                {
                    OperationRecordCopyInfo numericCharInfo = new OperationRecordCopyInfo();
                    numericCharInfo.ComponentId         = numericChar.UniqueId.ToString();
                    numericCharInfo.GraphicType         = numericChar.GraphicType.ToString();
                    numericCharInfo.Name                = numericChar.ComponentNameWithId;
		            numericCharInfo.FullName            = numericChar.DisplayName;
                    numericCharInfo.WindowId            = numericChar.WindowId;
			
                    FenviDor.DAL.OperationRecordDAL.OperationRecordCopyIds.Add(numericCharInfo);
                }
            }
            
            // 增加组:操作记录拷贝信息
            if(GraphicTypes.Group.Equals(graphic.GraphicType))
            {
                FenviDor.GraphicsDesign.GroupGraphicInfo groupPart = graphic as FenviDor.GraphicsDesign.GroupGraphicInfo;

                if (groupPart == null)
                {
                    return;
                }

                // Children go through the same checks recursively, so nested groups are flattened
                // into the list. Example: a group holding a Sliding and a NumericChar in a non
                // add/subtract mode yields one record, for the Sliding.
                foreach(var childGraphic in groupPart.Graphicses)
                {
                    AddOperationRecord(childGraphic);
                }
            }
            
            // 增加复合配方显示:操作记录拷贝信息
            if(GraphicTypes.RecipeDisplay.Equals(graphic.GraphicType))
            {
                FenviDor.Components.Parts.RecipePart.RecipeDisplayInfo recipeDisplay = graphic as FenviDor.Components.Parts.RecipePart.RecipeDisplayInfo;

                if (recipeDisplay == null)
                {
                    return;
                }

                OperationRecordCopyInfo recipeDisplayInfo = new OperationRecordCopyInfo();
                recipeDisplayInfo.ComponentId         = recipeDisplay.UniqueId.ToString();
                recipeDisplayInfo.GraphicType         = recipeDisplay.GraphicType.ToString();
                recipeDisplayInfo.Name                = recipeDisplay.ComponentNameWithId;
		        recipeDisplayInfo.FullName            = recipeDisplay.DisplayName;
                recipeDisplayInfo.WindowId            = recipeDisplay.WindowId;
			
                FenviDor.DAL.OperationRecordDAL.OperationRecordCopyIds.Add(recipeDisplayInfo);
            }
            
            // 增加开关:操作记录拷贝信息
            if(GraphicTypes.Switch.Equals(graphic.GraphicType))
            {
                FenviDor.Components.Parts.SwitchPart.SwitchInfo notdefinedSwitch = graphic as FenviDor.Components.Parts.SwitchPart.SwitchInfo;

                if (notdefinedSwitch == null)
                {
                    return;
                }

                // A switch is recorded only when SwitchSettings exists and UseSwitch is true; a
                // null SwitchSettings counts as not in use.
                if(notdefinedSwitch.SwitchSettings != null && notdefinedSwitch.SwitchSettings.UseSwitch) // 增加开关
                {
                    OperationRecordCopyInfo frmRecipeInfo = new OperationRecordCopyInfo();
                    frmRecipeInfo.ComponentId         = notdefinedSwitch.UniqueId.ToString();
                    frmRecipeInfo.GraphicType         = notdefinedSwitch.GraphicType.ToString();
                    frmRecipeInfo.Name                = notdefinedSwitch.ComponentNameWithId;
		            frmRecipeInfo.FullName            = notdefinedSwitch.DisplayName;
                    frmRecipeInfo.WindowId            = notdefinedSwitch.WindowId;

                    FenviDor.DAL.OperationRecordDAL.OperationRecordCopyIds.Add(frmRecipeInfo);
                }
            }
        }
    }
}

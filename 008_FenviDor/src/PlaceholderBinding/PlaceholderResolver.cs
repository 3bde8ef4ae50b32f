/*
 * Strips {name} placeholders from an instruction text and builds an offset table that links each
 * placeholder position to an operation-record id. BuildOperationRecords pulls the brace contents
 * out with the regex and passes them to ResolvePlaceholders. That method accepts a name if it is a
 * watch-address item, or if component-set data for the window, module and screen points to a
 * graphic in the window. It removes each accepted placeholder and records its offset.
 * BuildOperationRecords then keeps those names that match an operation record of the same window.
 * The static GraphicItems list is shared state that LoadGraphicItems refills before each graphic
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Model;
using FenviDor.Models;
using BuildContexts;
using BuildServices;
using WindowLookups;

namespace PlaceholderBinding
{
    internal static class PlaceholderResolver
    {
        /// <summary>
        /// Captures the text between a brace pair, stopping at the first closing brace, so "Set
        /// {Temp} to {Speed}" yields "Temp" and "Speed".
        /// </summary>
        static object regex = new Regex(@"{([^}]+)}", RegexOptions.Compiled);

        /// <summary>
        /// 分析行指令
        /// </summary>
        /// <param name="executionCommand">执行命令标志</param>
        /// <param name="commandParam">构建上下文</param>
        /// <param name="instruments">指令文本</param>
        /// <param name="windowsId">窗口ID</param>
        /// <param name="moduleId">模组ID</param>
        /// <param name="screenId">屏幕ID</param>
        /// <param name="evtDatInfo">关联数据点的偏移表</param>
        /// <param name="isEvtItem">去除占位符后的指令文本</param>
        public static void BuildOperationRecords(bool executionCommand, object commandParam, object instruments, object windowsId, object moduleId, int screenId, out EvtDatInf evtDatInfo, out string isEvtItem)
        {
            string windowId = (string)windowsId;

            isEvtItem = (string)instruments;

            List<OperationRecordModel> list = ((IBuildContext)commandParam).Services.OperationRecords();

            evtDatInfo = new EvtDatInf()
            {
                _dats = new EvtDatItmOffsTab()
            };

            // With no brace the caller gets the original text and an offset table with no
            // references.
            if (!((string)instruments).Contains("{") || !((string)instruments).Contains("}"))
            {
                return;
            }

            List<string> matchs = new List<string>();

            MatchCollection pattern = ((Regex)regex).Matches((string)instruments);

            foreach (Match match in pattern)
            {
                string result = match.Groups[1].Value;
                matchs.Add(result);
            }

            isEvtItem = String.Empty;

            // The empty value set above is overwritten here, because ResolvePlaceholders always
            // assigns its out parameter.
            List<OprarComloftInfo> OprarComloftinfo = ResolvePlaceholders(executionCommand, commandParam, matchs, instruments, windowId, moduleId, screenId, out isEvtItem);

            OperationRecordModel orm = null;

            foreach (var item in OprarComloftinfo)
            {
                // A name accepted by ResolvePlaceholders but with no record for this window is
                // still removed from the text, yet adds no reference.
                orm = list.FirstOrDefault(x => x.Name == item.Name && x.windowId == windowId);
                if (orm != null)
                {
                    evtDatInfo._dats.References.Add(new EvtDatItm() { _offs = item.Index, _id = (uint)orm.Id });
                }
            }
        }

        /// <summary>
        /// 获取关联的数据点
        /// </summary>
        public static List<OprarComloftInfo> ResolvePlaceholders(bool executionCommand, object commandParam,
            List<string> watchAddressItem, object instruments, object windowsId, object moduleId, int screenId,
            out string isEvtItem)
        {
            IEnumerable<IWatchAddressItemModel>
                watchAddressItems = ((IBuildContext)commandParam).Services.WatchAddressTableBuilder().WatchAddressItems;

            isEvtItem = (string)instruments;

            List<OprarComloftInfo> OprarComloftinfo = new List<OprarComloftInfo>();
            if (watchAddressItem.Count > 0)
            {
                int i = 0;

                foreach (var item in watchAddressItem)
                {
                    string watchName = item;
                    if (watchAddressItems.FirstOrDefault(x => x.Name == watchName) != null)
                    {
                        // IndexOf searches the text after earlier removals, so offsets point into
                        // the stripped text. For "A{x}B{y}", x is found at 1 and removed, giving
                        // "AB{y}". Then y is found at 2, and both offsets index into "AB". A
                        // repeated name is listed once per occurrence, and each pass removes the
                        // next remaining copy.
                        int index = ((string)instruments).IndexOf("{" + item + "}");

                        if (index > -1)
                        {
                            OprarComloftInfo oi = new OprarComloftInfo();
                            oi.Index = index;
                            oi.Name = watchName;
                            OprarComloftinfo.Add(oi);
                            instruments = ((string)instruments).Remove(index, ("{" + item + "}").Length);
                            i++;
                        }
                    }
                    else
                    {
                        // Names that are not watch-address items are looked up in the
                        // component-set data. If that finds no row, the placeholder stays in the
                        // text.
                        var elem = FenviDor.DAL.OperationRecordDAL.GetComponentSetDataInfo((string)windowsId,
                            (string)moduleId, screenId, watchName);

                        if (elem.Rows.Count > 0)
                        {
                            string selectId = elem.Rows[0]["selectId"].ToString();

                            LoadGraphicItems(commandParam, windowsId);

                            // Guid.Parse throws a FormatException if the stored selectId is not a
                            // GUID string.
                            if (GraphicItems.FindIndex(x => x.UniqueId == Guid.Parse(selectId)) != -1)
                            {
                                int index = ((string)instruments).IndexOf("{" + item + "}");

                                if (index > -1)
                                {
                                    OprarComloftInfo oi = new OprarComloftInfo();
                                    oi.Index = index;
                                    oi.Name = watchName;
                                    OprarComloftinfo.Add(oi);
                                    instruments = ((string)instruments).Remove(index, ("{" + item + "}").Length);
                                    i++;
                                }
                            }
                        }
                    }
                }

                // The text with the found placeholders removed; with an empty list the original
                // text set above is kept.
                isEvtItem = (string)instruments;
            }

            return OprarComloftinfo;
        }

        /// <summary>
        /// Replaced on every LoadGraphicItems call, so it only holds the graphics of the window
        /// that was loaded last.
        /// </summary>
        private static List<FenviDor.Hmi.Components.IGraphicModel> GraphicItems { get; set; }

        private static void LoadGraphicItems(object commandParam, object windowsId)
        {
            GraphicItems = new List<FenviDor.Hmi.Components.IGraphicModel>();

            // windowsId must be a GUID string, because Guid.Parse throws on any other format.
            var window =
                (FenviDor.Hmi.Window.IHmiWindowModel)((IBuildContext)commandParam)
                .Services.WindowManager().GetWindow(Guid.Parse((string)windowsId));

            // If the window is not found, the list stays empty and every graphic lookup fails.
            if (window != null)
            {
                RecursionGraphicModels(((FenviDor.Hmi.Components.IGraphicContainerModel)window).Graphics);
            }
        }

        /// <summary>
        /// Flattens nested groups depth-first. Only leaf graphics are added, and group models
        /// themselves are left out.
        /// </summary>
        private static void RecursionGraphicModels(IEnumerable<FenviDor.Hmi.Components.IGraphicModel> graphics)
        {
            foreach (var graphic in graphics)
            {
                // Null entries are skipped so that the type test and the recursion never see them.
                if (graphic == null)
                    continue;

                if (graphic is FenviDor.Hmi.Models.Components.GroupGraphicModel)
                {
                    RecursionGraphicModels(((FenviDor.Hmi.Models.Components.GroupGraphicModel)graphic).Graphics);
                }
                else
                {
                    GraphicItems.Add(graphic);
                }
            }
        }
    }
}

/*
 * Part of the MQTT configuration view model. It fills in display names on subscription leaves,
 * reports whether every stored data-configuration row is selected, and opens the address copying
 * tool. It also moves certificate folders between a connection's project folder and an Export
 * area. Certificates live under <project>/iotmqtt/<connection Id>. ExportCerFile copies them to
 * <project>/iotmqtt/Export/<Id>, and ImportCerFile copies them back only into a connection folder
 * that does not yet exist. Both copy only for the TCPThicken connect method, and only top-level
 * subfolders whose names match the connection's ClientSecure, CASecure or Secretkey values.
 */
using Caliburn.Micro;
using Csla;
using Csla.Core;
using Torvoto.Core;
using FenviDor.Components.Parts.IOT.MQTT;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.Components.Parts.IOT.MQTT.MqttLibrary;
using FenviDor.Components.Parts.IOT.MQTT.ToolView;
using FenviDor.DAL;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.TypeDto;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {
        /// <summary>
        /// Walks the subscription tree depth-first and sets TagName only on leaves, meaning nodes
        /// with no children; a node that has children is never renamed itself. A leaf keeps its
        /// current TagName when its VariableId is empty, when its type is neither Monitor nor
        /// Internal, or when no match is found.
        /// </summary>
        private void UpdateSubscribe(List<SubscribeModelData> subscribeModelDatas)
        {
            foreach (var subs in subscribeModelDatas)
            {
                if (subs.SubscribeDataChild.Count > 0)
                {
                    //如果有子节点就继续往下搜索
                    UpdateSubscribe(subs.SubscribeDataChild);
                }
                else
                {
                    switch (subs.MonitorInternalType)
                    {
                        //如果是监控点位
                        case MonitorInternalTypeDto.Monitor:
                            if (string.IsNullOrEmpty(subs.VariableId))
                            {
                                continue;
                            }

                            // VariableId is compared with the string form of TagId, so it must
                            // match that ToString output exactly; the first match in
                            // MonitorPointInfo is used.
                            MqttAddressMonitorPointInfoModel monitorPoint = MonitorPointInfo.FirstOrDefault(x => x.TagId.ToString() == subs.VariableId);
                            if (monitorPoint == null)
                            {
                                continue;
                            }

                            subs.TagName = monitorPoint.Name;

                            break;
                        //如果是内部变量
                        case MonitorInternalTypeDto.Internal:

                            if (string.IsNullOrEmpty(subs.VariableId))
                            {
                                continue;
                            }

                            //获取谁要发布的数据点
                            AddressInternalVariableInfo internalVariableInfo = InternalVariableData.FirstOrDefault(x => x.Id.ToString() == subs.VariableId);
                            // Internal variables are matched by the string form of their Id in
                            // InternalVariableData. When nothing matches, TagName is left as it
                            // is.
                            if (internalVariableInfo != null)
                            {
                                subs.TagName = internalVariableInfo.Name;
                            }

                            break;
                        default:
                            // Other types leave the leaf unchanged and move on to the next
                            // sibling.
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// IsCheckedSelectAll 是否全选
        /// </summary>
        public bool MontorsIsCheckedSelectAll
        {
            // Rows with Id 0 are left out of both counts. When DataConfigure is null both
            // counts are null.
            get
            {
                //选中的数量等于记录总数
                int? selectedRowCount = Model.DataConfigure?.Count(x => x.Id != 0 && x.IsSelected == true);
                // Compares the two nullable counts with lifted equality. For example, 4 rows with
                // a non-zero Id and all 4 selected gives 4 == 4, which is true; 3 of 4 selected
                // gives false. A list with no non-zero rows gives 0 == 0, which is true, and a
                // null list gives null == null, which is also true.
                if (selectedRowCount == Model.DataConfigure?.Count(x => x.Id != 0))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// IsCheckedSelectAll 是否全选
        /// </summary>
        public bool IsIsCheckedSelectAll
        {
            // Unlike MontorsIsCheckedSelectAll, this is a stored flag. Setting it only notifies
            // the view and changes no row's selection.
            get { return _isIsCheckedSelectAll; }
            set
            {
                _isIsCheckedSelectAll = value;
                NotifyOfPropertyChange(nameof(IsIsCheckedSelectAll));
            }
        }

        /// <summary>
        /// 复制转换器
        /// </summary>
        public void ReplicatorTool()
        {
            // Opens the address copying tool as a modal dialog through the window manager from
            // IoC. Nothing is read back from the tool after it closes.
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            ReplicatorToolViewModel replicatorToolView = new ReplicatorToolViewModel();
            windowManager.ShowDialog(replicatorToolView, null, WindowManagerSettings.DefaultShowDialogSettings);

        }

        /// <summary>
        /// 导出证书
        /// </summary>
        private void ExportCerFile()
        {
            // The source certificate folder is named after the connection Id. The Export root and
            // the per-connection Export folder are created first, even when the connect method
            // later skips copying.
            string sourcePath = Path.Combine(Projects.HMIConfigInfo.ProjectDirectory, "iotmqtt", this.ConnectionConfigNormal.ConnectionConfigNormal.Id.ToString());  //证书路径
            string sourceExportPath = Path.Combine(Projects.HMIConfigInfo.ProjectDirectory, "iotmqtt", "Export");   //证书导出的根目录

            if (!Directory.Exists(sourceExportPath))
            {
                Directory.CreateDirectory(sourceExportPath);
            }

            string sourceExportNewPath = Path.Combine(Projects.HMIConfigInfo.ProjectDirectory, "iotmqtt", "Export", this.ConnectionConfigNormal.ConnectionConfigNormal.Id.ToString()); //证书导出的Export根目录下的目录

            if (!Directory.Exists(sourceExportNewPath))
            {
                Directory.CreateDirectory(sourceExportNewPath);
            }

            // Only TCPThicken connections have certificate folders copied. For any other method,
            // the call ends after creating the empty Export folders.
            if (this.ConnectionConfigNormal.ConnectionConfigNormal.ConnectMethod == ConnectType.TCPThicken)
            {
                string targetDirectoryPath = sourceExportNewPath; //要粘贴的目录 
                // Lists only direct subfolders of the connection's certificate folder.
                // Directory.GetDirectories throws DirectoryNotFoundException when that folder is
                // missing.
                string[] directories = Directory.GetDirectories(sourcePath, "*", SearchOption.TopDirectoryOnly);  //读取当前文件下的文件夹名称  客户端 or 服务端                  
                foreach (var item in directories)
                {
                    string name = Path.GetFileName(item);   //获取文件夹名称

                    if (this.ConnectionConfigNormal.ConnectionConfigNormal.ConnectMethod == ConnectType.TCPThicken)
                    {
                        // A subfolder is copied when its name equals the text of ClientSecure,
                        // CASecure or Secretkey. The three checks are independent, so a folder
                        // that matches more than one is copied again with the same result; folders
                        // that match none are ignored.
                        if (this.ConnectionConfigNormal.ConnectionConfigNormal.ClientSecure.ToString() == name)     //判断是否是客户端
                        {
                            //源文件名
                            string copySourceFileName = Path.Combine(item);

                            string targetFolderName = Path.Combine(targetDirectoryPath, name); //跟目录路径+要复制出来的文件名称
                            if (!Directory.Exists(targetFolderName))
                            {
                                Directory.CreateDirectory(targetFolderName);
                            }

                            //开始复制文件
                            string[] files = Directory.GetFiles(copySourceFileName);
                            // Copies only files directly inside the matched folder, not nested
                            // folders, and overwrites files already in the Export folder.
                            foreach (var file in files)
                            {
                                string fileName = Path.GetFileName(file);//获取文件名
                                string destinationFile = Path.Combine(targetFolderName, fileName);//目标文件路径
                                File.Copy(file, destinationFile, true);//复制文件

                            }
                        }

                        // Same copy for the folder whose name matches CASecure.
                        if (this.ConnectionConfigNormal.ConnectionConfigNormal.CASecure.ToString() == name)
                        {
                            //源文件名
                            string copySourceFileName = Path.Combine(item);

                            string targetFolderName = Path.Combine(targetDirectoryPath, name); //跟目录路径+要复制出来的文件名称
                            if (!Directory.Exists(targetFolderName))
                            {
                                Directory.CreateDirectory(targetFolderName);
                            }

                            //开始复制文件
                            string[] files = Directory.GetFiles(copySourceFileName);
                            foreach (var file in files)
                            {
                                string fileName = Path.GetFileName(file);//获取文件名
                                string destinationFile = Path.Combine(targetFolderName, fileName);//目标文件路径
                                File.Copy(file, destinationFile, true);//复制文件

                            }
                        }

                        // Same copy for the folder whose name matches Secretkey.
                        if (this.ConnectionConfigNormal.ConnectionConfigNormal.Secretkey.ToString() == name)
                        {
                            //源文件名
                            string copySourceFileName = Path.Combine(item);

                            string targetFolderName = Path.Combine(targetDirectoryPath, name); //跟目录路径+要复制出来的文件名称
                            if (!Directory.Exists(targetFolderName))
                            {
                                Directory.CreateDirectory(targetFolderName);
                            }

                            //开始复制文件
                            string[] files = Directory.GetFiles(copySourceFileName);
                            foreach (var file in files)
                            {
                                string fileName = Path.GetFileName(file);//获取文件名
                                string destinationFile = Path.Combine(targetFolderName, fileName);//目标文件路径
                                File.Copy(file, destinationFile, true);//复制文件

                            }

                        }


                    }

                }
                // Written on every TCPThicken run, including runs where no subfolder matched.
                Console.WriteLine("复制证书成功");
            }
            return;
        }

        private void ImportCerFile(FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto importNormalInfo)
        {

            // The target is the project certificate folder for the imported connection's Id.
            string projectCertPath = Path.Combine(Projects.HMIConfigInfo.ProjectDirectory, "iotmqtt", importNormalInfo.Id.ToString());

            // An existing folder means certificates are already in place, so nothing is copied or
            // overwritten.
            if (Directory.Exists(projectCertPath))
            {
                return;
            } //证书路径


            // The folder is created before the Export source is checked, so it exists after this
            // call even when nothing is copied.
            Directory.CreateDirectory(projectCertPath);


            string sourceExportNewPath = Path.Combine(Projects.HMIConfigInfo.ProjectDirectory, "iotmqtt", "Export", importNormalInfo.Id.ToString()); //证书导出的Export根目录下的目录

            if (!Directory.Exists(sourceExportNewPath))
            {
                return;
            }



            // Works like ExportCerFile in the opposite direction. It uses the DTO's
            // ConnectMethodDto and its ClientSecure, CASecure and Secretkey values to pick which
            // Export subfolders to copy into the project folder.
            if (importNormalInfo.ConnectMethodDto == ConnectTypeDto.TCPThicken)
            {
                string targetDirectoryPath = projectCertPath; //要粘贴的目录 
                string[] directories = Directory.GetDirectories(sourceExportNewPath, "*", SearchOption.TopDirectoryOnly);  //读取当前文件下的文件夹名称  客户端 or 服务端                  
                foreach (var item in directories)
                {
                    string name = Path.GetFileName(item);   //获取文件夹名称

                    if (importNormalInfo.ConnectMethodDto == ConnectTypeDto.TCPThicken)
                    {
                        if (importNormalInfo.ClientSecure.ToString() == name)     //判断是否是客户端
                        {
                            //源文件名
                            string copySourceFileName = Path.Combine(item);

                            string targetFolderName = Path.Combine(targetDirectoryPath, name); //跟目录路径+要复制出来的文件名称
                            if (!Directory.Exists(targetFolderName))
                            {
                                Directory.CreateDirectory(targetFolderName);
                            }

                            //开始复制文件
                            string[] files = Directory.GetFiles(copySourceFileName);
                            foreach (var file in files)
                            {
                                string fileName = Path.GetFileName(file);//获取文件名
                                string destinationFile = Path.Combine(targetFolderName, fileName);//目标文件路径
                                // Overwriting is allowed, though the target tree was created in
                                // this call and starts empty.
                                File.Copy(file, destinationFile, true);//复制文件

                            }
                        }

                        if (importNormalInfo.CASecure.ToString() == name)
                        {
                            //源文件名
                            string copySourceFileName = Path.Combine(item);

                            string targetFolderName = Path.Combine(targetDirectoryPath, name); //跟目录路径+要复制出来的文件名称
                            if (!Directory.Exists(targetFolderName))
                            {
                                Directory.CreateDirectory(targetFolderName);
                            }

                            //开始复制文件
                            string[] files = Directory.GetFiles(copySourceFileName);
                            foreach (var file in files)
                            {
                                string fileName = Path.GetFileName(file);//获取文件名
                                string destinationFile = Path.Combine(targetFolderName, fileName);//目标文件路径
                                File.Copy(file, destinationFile, true);//复制文件

                            }
                        }

                        if (importNormalInfo.Secretkey.ToString() == name)
                        {
                            //源文件名
                            string copySourceFileName = Path.Combine(item);

                            string targetFolderName = Path.Combine(targetDirectoryPath, name); //跟目录路径+要复制出来的文件名称
                            if (!Directory.Exists(targetFolderName))
                            {
                                Directory.CreateDirectory(targetFolderName);
                            }

                            //开始复制文件
                            string[] files = Directory.GetFiles(copySourceFileName);
                            foreach (var file in files)
                            {
                                string fileName = Path.GetFileName(file);//获取文件名
                                string destinationFile = Path.Combine(targetFolderName, fileName);//目标文件路径
                                File.Copy(file, destinationFile, true);//复制文件

                            }

                        }


                    }

                }
                Console.WriteLine("复制证书成功");
            }
            return;
        }
    }
}

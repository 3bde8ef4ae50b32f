/*
 * Backs the dialog that edits the set of rights held by one user permission entry. The constructor
 * builds UserRights, marks the rights the entry already holds as active and copies each right's
 * description from every entry. Checked and Unchecked then add or remove the selected right on the
 * entry and refresh CanOK. OK runs SetPermissionDetail, which pushes edited descriptions back to
 * all entries by SN and rebuilds their PermissionDetail summaries, and then closes with a true
 * result. Unchecked acts only while the view is open, which _flag tracks; GetStringLen and
 * StringFormat measure and cut strings by byte width.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using Caliburn.Micro;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.HMI
{
    public class UserPermissionConfigViewDetailModel : ScreenBase<UserPermissionConfigInfo>
    {
        #region Fields

        /// <summary>
        /// Created in CreateView, which also moves focus to its LabelName element.
        /// </summary>
        [NotNull] private UserPermissionConfigViewDetail _view;

        /// <summary>
        /// True only between OnViewOpened and OnViewClosed; Unchecked does nothing while it is
        /// false.
        /// </summary>
        private bool _flag;

        /// <summary>
        /// Set when the dialog edits a new entry that is not yet in UserPermissionInfos, so
        /// SetPermissionDetail must build that entry's PermissionDetail separately.
        /// </summary>
        private readonly bool _isAdd;
        
        private UserPermissionDescriptionInfo _selectedUserRight;
        private UserPermissionInfo _selectedUserPermissionInfo;
        private UserPermissionInfoCollection _userPermissionInfos;

        #endregion

        #region Property

        /// <summary>
        /// The rights listed in the dialog; IsActive marks those the edited entry holds, and
        /// Description edits made here are copied to every entry on OK.
        /// </summary>
        public UserPermissionDescriptionInfoCollection UserRights { get; private set; }

        public UserPermissionDescriptionInfo SelectedUserRight
        {
            get { return _selectedUserRight; }

            set
            {
                if (_selectedUserRight == value)
                {
                    return;
                }

                _selectedUserRight = value;
                NotifyOfPropertyChange(() => SelectedUserRight);
            }
        }

        public UserPermissionInfo SelectedUserPermissionInfo
        {
            get { return _selectedUserPermissionInfo; }

            set
            {
                if (_selectedUserPermissionInfo == value)
                {
                    return;
                }

                _selectedUserPermissionInfo = value;
                NotifyOfPropertyChange(() => SelectedUserPermissionInfo);
            }
        }

        public UserPermissionInfoCollection UserPermissionInfos
        {
            get { return _userPermissionInfos; }

            set
            {
                if(value == _userPermissionInfos)
                    return;

                _userPermissionInfos = value;
                NotifyOfPropertyChange(() => UserPermissionInfos);
            }

        }

        /// <summary>
        /// Computed from the edited entry, so Checked and Unchecked raise its change notification
        /// themselves; OK is allowed only while the entry holds at least one right.
        /// </summary>
        public bool CanOK
        {
            get
            {
                return SelectedUserPermissionInfo.PermissionDescriptions.Count > 0;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// A null edited entry throws ArgumentNullException; userPermissionInfos is enumerated
        /// right away, so it must be non-null as well.
        /// </summary>
        public UserPermissionConfigViewDetailModel([NotNull] UserPermissionInfo selectedUserPermissionInfo, UserPermissionInfoCollection userPermissionInfos, bool isAdd = false)
        {
            if (selectedUserPermissionInfo == null)
            {
                throw new ArgumentNullException("selectedUserPermissionInfo");
            }

            SelectedUserPermissionInfo = selectedUserPermissionInfo;

            UserPermissionInfos = userPermissionInfos;
            
            _isAdd = isAdd;

            // 这里对 显示名称 进行了本地化
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIConfiguration.UserPermissionConfigView.UserRightSet}");

            // Every SN the entry holds must exist in UserRights, or First throws
            // InvalidOperationException.
            UserRights = UserPermissionDescriptionInfoCollection.CreateAsChild(true);
            foreach (var userPermissionInfo in SelectedUserPermissionInfo.PermissionDescriptions)
            {
                UserRights.First(t => t.SN == userPermissionInfo.SN).IsActive = true;
            }

            // Descriptions come from all entries, so a right renamed under any user shows that
            // name here; when entries disagree on a description, the one iterated last wins.
            foreach (var i in userPermissionInfos)
            {
                foreach (var permissionDescription in i.PermissionDescriptions)
                {
                    UserRights.First(t => t.SN == permissionDescription.SN).Description = permissionDescription.Description;
                }
            }
        }
        #endregion

        #region Methods

        protected override void OnViewOpened()
        {
            _flag = true;

            base.OnViewOpened();
        }

        protected override void OnViewClosed()
        {
            _flag = false;

            base.OnViewClosed();
        }

        /// <summary>
        /// Adds SelectedUserRight to the edited entry and marks it active; does nothing when either
        /// selection is null.
        /// </summary>
        public void Checked()
        {
            if (SelectedUserPermissionInfo == null)
            {
                return;
            }

            if (SelectedUserRight == null)
            {
                return;
            }

            // A right with no description gets the localized label followed by its SN, so SN 5
            // becomes the label text with 5 appended.
            if (string.IsNullOrEmpty(SelectedUserRight.Description))
            {
                SelectedUserRight.Description = StringParser.Parse("${res:FenviDor.HMIConfiguration.UserPermissionConfigView_Permissions}") +
                                                SelectedUserRight.SN;
            }
            
            SelectedUserPermissionInfo.PermissionDescriptions.Add(SelectedUserRight);
            // Looks the right up in UserRights by SN, so the UserRights item is the one flagged
            // even when the selection is a different object with the same SN.
            UserRights.First(t => t.SN == SelectedUserRight.SN).IsActive = true;

            NotifyOfPropertyChange(() => CanOK);
        }

        /// <summary>
        /// Runs on OK. It first copies each right's Description from UserRights onto every
        /// description with the same SN in all entries, then rebuilds each entry's PermissionDetail
        /// as SN:Description pairs sorted by SN and joined by ", ".
        /// </summary>
        private void SetPermissionDetail()
        {
            // Cleared first so that, in the add case below, the += loop starts from an empty
            // string instead of an old summary.
            SelectedUserPermissionInfo.PermissionDetail = string.Empty;

            foreach (var userRight in UserRights)
            {
                var permissionDescriptions = UserPermissionInfos.SelectMany(userPermission => userPermission.PermissionDescriptions.Where(permissionDescription => permissionDescription.SN == userRight.SN));

                foreach (var permissionDescription in permissionDescriptions)
                {
                    permissionDescription.Description = userRight.Description;
                }
            }

            foreach (var userPermissionInfo in UserPermissionInfos)
            {
                userPermissionInfo.PermissionDetail = string.Empty;
                foreach (var permissionDescription in userPermissionInfo.PermissionDescriptions.OrderBy(t => t.SN))
                {
                    userPermissionInfo.PermissionDetail += permissionDescription.SN + ":" + permissionDescription.Description + ", ";
                }
                if (!string.IsNullOrEmpty(userPermissionInfo.PermissionDetail))
                {
                    // Drops the trailing separator: "1:Op, 2:Admin, " trims to 14 characters, and
                    // Substring(0, 13) leaves "1:Op, 2:Admin".
                    userPermissionInfo.PermissionDetail = userPermissionInfo.PermissionDetail.Substring(0, userPermissionInfo.PermissionDetail.Trim().Length - 1);
                }
            }

            // In the edit flow the entry is already in UserPermissionInfos and was handled above;
            // a new entry joins the collection only after the dialog returns true.
            if (_isAdd)
            {
                foreach (var permissionDescription in SelectedUserPermissionInfo.PermissionDescriptions.OrderBy(t => t.SN))
                {
                    SelectedUserPermissionInfo.PermissionDetail += permissionDescription.SN + ":" + permissionDescription.Description + ", ";
                }
                if (!string.IsNullOrEmpty(SelectedUserPermissionInfo.PermissionDetail))
                {
                    SelectedUserPermissionInfo.PermissionDetail = SelectedUserPermissionInfo.PermissionDetail.Substring(0, SelectedUserPermissionInfo.PermissionDetail.Trim().Length - 1);
                }
            }
        }

        /// <summary>
        /// Removes the selected right from the edited entry by SN and clears its IsActive flag; the
        /// entry must hold that SN, or First throws InvalidOperationException.
        /// </summary>
        public void Unchecked()
        {
            //当表格改变时会改变选择件数，注意checkedBox会响应Unchecked事件
            if (!_flag)
            {
                return;
            }

            if (SelectedUserPermissionInfo == null)
            {
                return;
            }

            if (SelectedUserRight == null)
            {
                return;
            }

            // Removes the entry's own item with the matching SN, which may be a different object
            // from SelectedUserRight.
            SelectedUserPermissionInfo.PermissionDescriptions.Remove(
                SelectedUserPermissionInfo.PermissionDescriptions.First(t => t.SN == SelectedUserRight.SN));

            UserRights.First(t => t.SN == SelectedUserRight.SN).IsActive = false;

            NotifyOfPropertyChange(() => CanOK);
        }

        /// <summary>
        /// Details are rebuilt before TryClose(true), so the caller's ShowDialog sees true together
        /// with the updated summaries.
        /// </summary>
        public void OK()
        {
            SetPermissionDetail();
            TryClose(true);
        }

        protected override object CreateView()
        {
            _view = new UserPermissionConfigViewDetail();
            _view.LabelName.Focus();
            return _view;
        }

        /// <summary>
        /// Returns the width of name in bytes of the system default code page. A character that
        /// encodes to two or more bytes, with its first two bytes in one of the listed ranges,
        /// counts 2; every other character counts 1. Null, empty or whitespace-only input returns
        /// 0, so "  " gives 0 while "a b" gives 3.
        /// </summary>
        public static int GetStringLen(string name)
        {
            //字符串默认的为多字节，按照字节的长度算
            int len = 0;
            
            if(name == null || name.Trim().Length <= 0)
                return 0;

            for (int i = 0; i < name.Length; i++) 
            {
                string strTemp = name.Substring(i, 1);
                // Encoding.Default is the machine's ANSI code page on .NET Framework, so the same
                // string can measure differently on machines with different settings.
                byte[] mybyte = Encoding.Default.GetBytes(strTemp);

                // Reads mybyte[1] only when the character encodes to at least two bytes.
                if (mybyte.Length > 1 && (mybyte[0] >= 176 && mybyte[0] <= 247 && mybyte[1] >= 161 && mybyte[1] <= 254
                    || mybyte[0] >= 129 && mybyte[0] <= 160 && mybyte[1] >= 64 && mybyte[1] <= 254
                    || mybyte[0] >= 170 && mybyte[0] <= 254 && mybyte[1] >= 64 && mybyte[1] <= 160
                    || mybyte[0] >= 161 && mybyte[0] <= 169 && mybyte[1] >= 161 && mybyte[1] < 254)
                    ) 
                {
                    len += 2;
                } 
                else 
                {
                    len++;
                }
            }
            return len;
        }

        /// <summary>
        /// Cuts str to at most n width units, counting characters from 0x4E00 to 0x9FA5 as 2 and
        /// all others as 1. Example: "ab" plus one such character plus "c", with n = 3 and a byte
        /// count above 3: a and b bring count to 2, the wide character would make it 4 so it is not
        /// appended, the loop ends and "ab" is returned.
        /// </summary>
        public string StringFormat(string str, int n)
        {
            //汉字占两个字节，编码为提高效率，自己实现一套截取最大长度字节数的字符串方法。
            //C#默认为个字符占两个字节的长度，针对汉字统计方法不满足。
            string temp = string.Empty;
            int count = 0;
            char[] ch = str.ToCharArray();

            //若字符串编码为后非小于指定长度，则无需截取，返回null，调用方需要判断
            if (Encoding.Default.GetByteCount(str) <= n)
                return null;
            // The loop stops once count reaches n, and count can end one above n when a wide
            // character is skipped.
            for (int i = 0; i < ch.Length && count < n; i++)
            {
                if (ch[i] >= 0x4e00 && ch[i] <= 0x9fa5)
                {
                    count += 2;
                    if(count <= n)
                        temp += ch[i].ToString();
                }
                else
                {
                    count++;
                    if (count <= n)
                        temp += ch[i].ToString();
                }
            }
            return temp;
        }

        #endregion
    }
}

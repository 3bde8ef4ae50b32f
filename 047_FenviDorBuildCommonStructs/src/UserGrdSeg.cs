/*
 * Specialises the generic reference list for user groups. It supplies the per-index names
 * _users[i], the type name ->UserGrdLog and a fresh UserGrdLog for each entry.
 */
namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 用户、等级权限组
    /// </summary>
    internal class UserGrdSeg : ReferenceList<UserGrdLog>
    {
        protected override string GetFieldName(int index)
        {
            return string.Format("_users[{0}]", index);
        }

        protected override string GetTypeName()
        {
            return "->UserGrdLog";
        }

        protected override UserGrdLog CreateObject()
        {
            return new UserGrdLog();
        }
    }
}

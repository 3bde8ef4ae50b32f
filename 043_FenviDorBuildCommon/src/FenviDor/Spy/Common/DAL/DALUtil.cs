/*
 * Stores and reads a tree of name/value records in one SQLite table, where each row holds its
 * parent's dotted id. A load calls DBInit first, to empty or create the table. It then calls
 * BatchInsert once per record, which buffers parameter sets in a shared static list and writes
 * them out once the list holds more than 1000 entries, and finally calls Flush to write the rest.
 * Readers query rows by exact parent id, by id prefix, or by parent and name, wrap them in SpyItem
 * objects and number those that carry node text.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using FenviDor.Utility;

namespace FenviDor.Spy.Common.DAL
{
    /// <summary>
    /// 数据库工具
    /// </summary>
    public class DALUtil
    {
        /// <summary>
        /// 获取或设置模式二或模式三
        /// </summary>
        public static bool IsCompare
        {
            // True when either mode flag is set; it has no setter of its own, so change it through
            // the two properties below.
            get { return IsMode2Compare || IsMode3Compare; }
        }

        /// <summary>
        /// 获取或设置模式二
        /// </summary>
        public static bool IsMode2Compare { get; set; }

        /// <summary>
        /// 获取或设置模式三
        /// </summary>
        public static bool IsMode3Compare { get; set; }
        
        /// <summary>
        /// 数据库初始化
        /// </summary>
        public static void DBInit()
        {
            // An existing database file is reused: its rows are deleted, the file is compacted,
            // and any rows still buffered from an earlier load are dropped, so they are not mixed
            // into the new one. Without the file, only the table is created.
            if (File.Exists(SQLiteHelper.FileName(string.Empty)))
            {
                ClearTable();
                VacuumDB();
                SqlParameters.Clear();
            }
            else
            {
                CreateTable();
            }
        }

        /// <summary>
        /// 批量插入
        /// </summary>
        /// <param name="parentId">父节点ID</param>
        /// <param name="name">名称</param>
        /// <param name="value">值</param>
        /// <param name="nodeText">节点显示</param>
        public static void BatchInsert(string parentId, string name, string value, string nodeText = null)
        {
            // Each call buffers one row as a four-parameter array, and these parameter names must
            // match the placeholders in Insert.
            SqlParameters.Add(new[]
            {
                SQLiteHelper.MakeSQLiteParameter("@PARENT_ID", DbType.String, parentId),
                SQLiteHelper.MakeSQLiteParameter("@NAME", DbType.String, name),
                SQLiteHelper.MakeSQLiteParameter("@VALUE", DbType.String, value),
                SQLiteHelper.MakeSQLiteParameter("@NODE_TEXT", DbType.String, nodeText)
            });

            // Because the test is greater than 1000, the write happens on the 1001st buffered row.
            // The list is cleared only after Insert returns, so an exception from Insert leaves
            // the buffer as it was.
            if (SqlParameters.Count > 1000)
            {
                Insert();
                SqlParameters.Clear();
            }
        }

        /// <summary>
        /// 按父节点ID查询相应数据
        /// </summary>
        /// <param name="parentId">父节点ID</param>
        /// <returns>查询结果</returns>
        public static Dictionary<string, SpyItem> GetDataByParentId(string parentId)
        {
            // Rows are keyed by Name. When a name repeats under the same parent, only the first
            // row read is kept.
            var dic = new Dictionary<string, SpyItem>();

            const string sql = "SELECT [Name], [Value], [NodeText] FROM [Spy] WHERE [ParentId] = @ParentId";

            var parm = new[]
            {
                SQLiteHelper.MakeSQLiteParameter("@ParentId", DbType.String, parentId)
            };

            var dt = SQLiteHelper.GetDataTable(sql, parm);

            if (dt != null && dt.Rows.Count > 0)
            {
                var childrenIndex = 0;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var name = dt.Rows[i]["Name"]?.ToString();
                    var value = dt.Rows[i]["Value"]?.ToString();
                    var nodeText = dt.Rows[i]["NodeText"]?.ToString();
                    if (!dic.ContainsKey(name))
                    {
                        var item = new SpyItem(name, value, nodeText);
                        // ChildrenIndex numbers only the kept items that have node text, from 0 in
                        // read order, and items without node text keep the default 0. For example,
                        // rows a (no text), b ("B") and c ("C") give b=0 and c=1.
                        if (!string.IsNullOrEmpty(nodeText))
                        {
                            item.ChildrenIndex = childrenIndex++;
                        }
                        dic.Add(name, item);
                    }
                }
            }

            // Returns an empty dictionary, not null, when nothing matches.
            return dic;
        }

        /// <summary>
        /// 获取子节点数量
        /// </summary>
        /// <param name="parentId">父节点ID</param>
        /// <returns>子节点数量</returns>
        public static long GetCountOfChildDataByParentId(string parentId)
        {
            // Counts rows whose parent id equals parentId or starts with parentId plus a dot. For
            // "r.0" the pattern becomes "r.0.%", which matches "r.0.1" and "r.0.1.2" but not
            // "r.01", since the dot is literal in LIKE.
            const string sql = "SELECT COUNT(1) FROM [Spy] WHERE [ParentId] = @ParentId OR [ParentId] LIKE @ChildId";

            var parm = new[]
            {
                SQLiteHelper.MakeSQLiteParameter("@ParentId", DbType.String, parentId),
                SQLiteHelper.MakeSQLiteParameter("@ChildId", DbType.String, parentId + ".%")
            };
            // A null scalar becomes "0", and a failed parse leaves cnt at 0, so the method returns
            // 0 instead of throwing.
            long.TryParse((SQLiteHelper.GetSingle(sql, parm)?.ToString() ?? "0"), out var cnt);

            return cnt;
        }

        /// <summary>
        /// 按父节点ID查询子节点数据
        /// </summary>
        /// <param name="parentId">父节点ID</param>
        /// <returns>查询结果</returns>
        public static Dictionary<string, Dictionary<string, SpyItem>> GetChildDataByParentId(string parentId)
        {
            // The result maps each matching parent id to its children keyed by name. It covers
            // parentId itself and every id below it by the same dotted-prefix pattern as the count
            // query.
            var dic = new Dictionary<string, Dictionary<string, SpyItem>>();

            const string sql = "SELECT [ParentId], [Name], [Value], [NodeText] FROM [Spy] WHERE [ParentId] LIKE @ParentId OR [ParentId] LIKE @ChildId";

            var parm = new[]
            {
                SQLiteHelper.MakeSQLiteParameter("@ParentId", DbType.String, parentId),
                SQLiteHelper.MakeSQLiteParameter("@ChildId", DbType.String, parentId + ".%")
            };

            var dt = SQLiteHelper.GetDataTable(sql, parm);

            if (dt != null && dt.Rows.Count > 0)
            {
                // Holds the last ChildrenIndex handed out per parent id, so numbering restarts at
                // 0 in every group.
                var dicItemChilIndex = new Dictionary<string, int>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var pId = dt.Rows[i]["ParentId"]?.ToString();
                    var name = dt.Rows[i]["Name"]?.ToString();
                    var value = dt.Rows[i]["Value"]?.ToString();
                    var nodeText = dt.Rows[i]["NodeText"]?.ToString();
                    if (dic.ContainsKey(pId))
                    {
                        var itemDic = dic[pId];
                        if (!itemDic.ContainsKey(name))
                        {
                            var item = new SpyItem(name, value, nodeText);
                            if (!string.IsNullOrEmpty(nodeText))
                            {
                                // Within a group, the first item with node text gets 0, whether it
                                // opened the group or came later, and each further one gets the
                                // stored value plus one. For example, a (no text), b ("B") and c
                                // ("C") under one parent give b=0 and c=1.
                                if (dicItemChilIndex.ContainsKey(pId))
                                {
                                    dicItemChilIndex[pId] = dicItemChilIndex[pId] + 1;
                                }
                                else
                                {
                                    dicItemChilIndex.Add(pId, 0);
                                }
                                item.ChildrenIndex = dicItemChilIndex[pId];
                            }
                            itemDic.Add(name, item);
                        }
                    }
                    else
                    {
                        // The first row seen for this parent id opens a new group. Its index entry
                        // is created here only when it has node text; otherwise the branch above
                        // creates it later.
                        var item = new SpyItem(name, value, nodeText);
                        if (!string.IsNullOrEmpty(nodeText))
                        {
                            dicItemChilIndex.Add(pId, 0);
                            item.ChildrenIndex = dicItemChilIndex[pId];
                        }

                        dic.Add(pId, new Dictionary<string, SpyItem>
                        {
                            { name, item }
                        });
                    }
                }
            }

            return dic;
        }

        /// <summary>
        /// 按父节点ID查询对象库数据
        /// </summary>
        /// <param name="parentId">父节点ID</param>
        /// <param name="name">名称</param>
        /// <returns>查询结果</returns>
        public static SpyItem GetLibItemByParentIdAndName(string parentId, string name)
        {
            SpyItem item = null;

            const string sql = "SELECT [Value], [NodeText] FROM [Spy] WHERE [ParentId] = @ParentId AND [Name] = @Name";

            var parm = new[]
            {
                SQLiteHelper.MakeSQLiteParameter("@ParentId", DbType.String, parentId),
                SQLiteHelper.MakeSQLiteParameter("@Name", DbType.String, name)
            };

            var dt = SQLiteHelper.GetDataTable(sql, parm);

            // Only the first matching row is used. The method returns null when no row matches, so
            // callers must check before using the item.
            if (dt != null && dt.Rows.Count > 0)
            {
                var value = dt.Rows[0]["Value"]?.ToString();
                var nodeText = dt.Rows[0]["NodeText"]?.ToString();
                item = new SpyItem(name, value, nodeText);
            }

            return item;
        }

        /// <summary>
        /// 获取字符串表
        /// </summary>
        /// <returns>字符串表</returns>
        public static Dictionary<string, string> GetStringTabDic()
        {
            var dic = new Dictionary<string, string>();

            // The parent id is fixed in the SQL text. The result maps Name to Value, the first row
            // per name wins, and it is an empty dictionary when nothing matches.
            const string sql = "SELECT [Name], [Value] FROM [Spy] WHERE [ParentId] = 'r.0.0.20'";

            var dt = SQLiteHelper.GetDataTable(sql);

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    var key = dt.Rows[i]["Name"]?.ToString();
                    var value = dt.Rows[i]["Value"]?.ToString();

                    if (!dic.ContainsKey(key))
                    {
                        dic.Add(key, value);
                    }
                }
            }

            return dic;
        }

        /// <summary>
        /// Flush DB
        /// </summary>
        public static void Flush()
        {
            // Writes whatever BatchInsert has buffered below its threshold. Without this call
            // after the last BatchInsert, those rows never reach the table.
            if (SqlParameters.Count > 0)
            {
                Insert();
                SqlParameters.Clear();
            }
        }

        #region Table
        /// <summary>
        /// 创建表Spy
        /// </summary>
        private static void CreateTable()
        {
            // The guard makes this a no-op when the table already exists. SQLite does not enforce
            // the declared NVARCHAR lengths, so longer strings are stored as given.
            if (!IsTableExists("Spy"))
            {
                SQLiteHelper.ExecuteSql(@"CREATE TABLE [Spy] (
                            [ParentId] NVARCHAR(50) NOT NULL,
                            [Name] NVARCHAR(50) NOT NULL,
                            [Value] NVARCHAR(100),
                            [NodeText] NVARCHAR(50))");
            }
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        private static void ClearTable()
        {
            // Removes every row but keeps the table; DBInit then runs VACUUM to give back the
            // freed pages.
            SQLiteHelper.ExecuteSql("DELETE FROM [Spy]");
        }

        /// <summary>
        /// 是否存在表
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>存在返回true，不存在返回false</returns>
        private static bool IsTableExists(string tableName)
        {
            const string sql = "SELECT * FROM sqlite_master WHERE type='table' AND NAME = @TABLE_NAME";

            var parm = new[]
            {
                SQLiteHelper.MakeSQLiteParameter("@TABLE_NAME", DbType.String, tableName)
            };

            // Any sqlite_master row for the name gives a non-null scalar and so true; no row gives
            // false.
            return SQLiteHelper.GetSingle(sql, parm) != null;
        }

        /// <summary>
        /// 插入数据到SQLite
        /// </summary>
        private static void Insert()
        {
            const string sql = "INSERT INTO [Spy] (ParentId, Name, Value, NodeText) VALUES (@PARENT_ID, @NAME, @VALUE, @NODE_TEXT)";

            // Passes the single INSERT together with the whole buffered list. This method does not
            // clear SqlParameters, so its callers do that after it returns.
            SQLiteHelper.ExecuteSqlTran(sql, SqlParameters);
        }

        /// <summary>
        /// 压缩优化数据库
        /// <para>即使使用了delete - VACUUM 优化，也未必把文件尺寸压缩回原始。</para>
        /// <para>如果你删除原始space的高于90%的数据，再全部插入源数据，这些记录回填到原始的数据文件块里，并不会引起文件的增加。</para>
        /// <para>这个时候的数据文件大小，即使vacuum也不会压缩了。不增删数据，测试表明，数据文件也不会变化。</para>
        /// <para>所以，SQLITE的VACUUM，一把仅当数据文件不足够重分配的时候才会压缩。</para>
        /// </summary>
        private static void VacuumDB()
        {
            // VACUUM rebuilds the whole database file and cannot run inside an open transaction.
            SQLiteHelper.ExecuteSql("VACUUM");
        }
        #endregion

        #region Parameter
        /// <summary>
        /// SQLite参数
        /// </summary>
        private static List<SQLiteParameter[]> SqlParameters = new List<SQLiteParameter[]>();
        #endregion
    }

    /// <summary>
    /// Spy记录
    /// </summary>
    public class SpyItem
    {
        /// <summary>
        /// Name, Value and NodeText are fixed here; only ChildrenIndex is assigned later, by the
        /// DALUtil query methods.
        /// </summary>
        public SpyItem(string name, string value, string nodeText)
        {
            Name = name;
            Value = value;
            NodeText = nodeText;
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// 节点显示
        /// </summary>
        public string NodeText { get; private set; }

        /// <summary>
        /// 子节点索引
        /// </summary>
        public int ChildrenIndex { get; set; }
    }
}

/*
 * Reads and writes the BaseInfo code table, where each row sits under a one-letter MdsType and a
 * NodeType and is keyed within them by Code. The type-specific getters only fix those two values
 * and call GetBaseInfos, and the char is sent as a one-character string. Insert, Update and Delete
 * all address a row by MdsType, NodeType and Code, so Update can rename a row but never change its
 * code.
 */
using System.Data;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.BLL
{
    public class BaseInfoBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public DataTable GetBaseInfos(char mdsType, string nodeType)
        {
            return db.GetDataTable("select * from BaseInfo where MdsType=@p0 and NodeType=@p1 order by Code", mdsType.ToString(), nodeType);
        }

        public DataTable GetMdsType()
        {
            return GetBaseInfos('X', "LB");
        }

        public DataTable GetChsMdsType()
        {
            return GetBaseInfos('Z', "LB");
        }

        // JS: the ways a sale is settled (payment ways)
        public DataTable GetBaseInfoJS(char mdsType)
        {
            return GetBaseInfos(mdsType, "JS");
        }

        // JG: the price codes
        public DataTable GetBaseInfoJG()
        {
            return GetBaseInfos('C', "JG");
        }

        public bool IsExistName(char mdsType, string nodeType, string name)
        {
            return (bool)db.GetScalar("select exists(select 1 from BaseInfo where MdsType=@p0 and NodeType=@p1 and Name=@p2)", mdsType.ToString(), nodeType, name);
        }

        public string GetBaseInfoCode(char mdsType, string nodeType, string name)
        {
            // When several rows share the name, the lowest code by string order is returned.
            return (string)db.GetScalar("select Code from BaseInfo where MdsType=@p0 and NodeType=@p1 and Name=@p2 order by Code limit 1", mdsType.ToString(), nodeType, name);
        }

        public int GetMaxCode(char mdsType, string nodeType)
        {
            // Only codes of one to nine digits count, so a code like A1 is skipped and the integer
            // cast cannot overflow. The cast makes the maximum numeric, e.g. codes 3, 12 and A1
            // give 12, not the string maximum 3. Returns 0 when no code qualifies.
            return (int)db.GetScalar("select coalesce(max(cast(Code as integer)), 0) from BaseInfo where MdsType=@p0 and NodeType=@p1 and Code ~ '^[0-9]{1,9}$'", mdsType.ToString(), nodeType);
        }

        public int Insert(BaseInfo baseInfo)
        {
            return db.ExecuteSql("insert into BaseInfo (MdsType, NodeType, Code, Name, ChsCode) values (@p0, @p1, @p2, @p3, @p4)",
                baseInfo.MdsType, baseInfo.NodeType, baseInfo.Code, baseInfo.Name, baseInfo.ChsCode);
        }

        public int Update(BaseInfo baseInfo)
        {
            return db.ExecuteSql("update BaseInfo set Name=@p3, ChsCode=@p4 where MdsType=@p0 and NodeType=@p1 and Code=@p2",
                baseInfo.MdsType, baseInfo.NodeType, baseInfo.Code, baseInfo.Name, baseInfo.ChsCode);
        }

        public int Delete(BaseInfo baseInfo)
        {
            return db.ExecuteSql("delete from BaseInfo where MdsType=@p0 and NodeType=@p1 and Code=@p2", baseInfo.MdsType, baseInfo.NodeType, baseInfo.Code);
        }
    }
}

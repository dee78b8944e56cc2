/*
 * Records which contact shop each consumption went to, and takes part in keeping current-batch
 * rows across a clearing of the table. BackUpCurBatch copies the rows into TempOutContactShop,
 * RestoreCurBatch copies them back, and DropCurBatch removes the temp table. The drop must come
 * before the next backup, since create table fails while a table of that name exists.
 */
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.BLL
{
    public class OutContactShopBLL
    {
        private AccessDataBase db = new AccessDataBase();

        public int Insert(string consumptionID, string contactShopCode)
        {
            return db.ExecuteSql("insert into OutContactShop (ConsumptionID, ContactShopCode) values (@p0, @p1)", consumptionID, contactShopCode);
        }

        public int Delete()
        {
            return db.ExecuteSql("delete from OutContactShop");
        }

        // Runs after ConsumptionBLL.BackUpCurBatch: keeps the rows of the kept consumptions.
        public int BackUpCurBatch()
        {
            return db.ExecuteSql("create table TempOutContactShop as select * from OutContactShop where ConsumptionID in (select ID from TempConsumption)");
        }

        public int RestoreCurBatch()
        {
            // except all skips rows that are already present and counts copies: a row held twice
            // in the temp table and once in OutContactShop is inserted once.
            return db.ExecuteSql("insert into OutContactShop select * from TempOutContactShop except all select * from OutContactShop");
        }

        public int DropCurBatch()
        {
            return db.ExecuteSql("drop table TempOutContactShop");
        }
    }
}

/*
 * Exercises the stock facades, StorageManageFCD and InStorageFCD, against the database that DbTest
 * provides. The private helpers seed data through the same facades that are under test: Room adds
 * a stock item, Batch adds a receipt batch to it, and Herb adds a herbal item with batches. Each
 * test then reads the facades' DataTables or views back and checks counts, keys and derived
 * totals. Batches of one item are told apart by their InStorageDate, so most tests create an Old
 * and a New batch and address each one by that date.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Model;
using Xunit;

namespace CalmeVik.GBMMS.Tests
{
    public class StockTests : DbTest
    {
        /// <summary>
        /// Old and New fall in different months, and Batch builds the batch number and price code
        /// from the month. Old therefore gives "B1" and "P1", and New gives "B2" and "P2". Unset
        /// fills the production and effective date columns that a test does not check.
        /// </summary>
        private static readonly DateTime Old = new DateTime(2024, 1, 1), New = new DateTime(2024, 2, 1), Unset = new DateTime(1753, 1, 1);
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so these facades are not shared
        /// between tests.
        /// </summary>
        private StorageManageFCD storage = new StorageManageFCD();
        private InStorageFCD inStorage = new InStorageFCD();

        /// <summary>
        /// Every item gets the same name, chs code AMXL, type T1 and a maximum of 50. Only
        /// minStorage and isUnSell vary, and those two fields drive the alert queries in J27.
        /// </summary>
        private void Room(string barCode, int minStorage, bool isUnSell = false)
        {
            storage.InsertMdcRoom(new MdcRoom { BarCode = barCode, Name = "阿莫西林", ChsCode = "AMXL", TypeCode = "T1", UnitCode = "01", MinStorage = minStorage, MaxStorage = 50, IsUnSell = isUnSell });
        }

        /// <summary>
        /// Count and InCount both take count, so every batch starts full. A default effective date
        /// becomes Unset. For example, Batch("6901", New, 4) inserts BatchNumber "B2", PriceCode
        /// "P2" and Count 4.
        /// </summary>
        private void Batch(string barCode, DateTime inDate, int count, float inPrice = 1, float outPrice = 2, DateTime effective = default(DateTime))
        {
            inStorage.IntertMdcBatch(new MdcBatch { BarCode = barCode, BatchNumber = "B" + inDate.Month, InStorageDate = inDate, Count = count, InCount = count, InPrice = inPrice, OutPrice = outPrice, PriceCode = "P" + inDate.Month, ProductionDate = Unset, EffectiveDate = effective == default(DateTime) ? Unset : effective });
        }

        /// <summary>
        /// dateCounts is read as (DateTime, int) pairs, two entries at a time. Herb("1", Old, 30,
        /// New, 20) inserts batches of 30 and 20. Called with no pairs, it inserts only the item,
        /// which J27 relies on.
        /// </summary>
        private void Herb(string id, params object[] dateCounts)
        {
            storage.InsertMdcChsRoom(new MdcChsRoom { ID = id, Name = "甘草", ChsCode = "GC", TypeCode = "Z1", UnitCode = "g" });
            for (int i = 0; i < dateCounts.Length; i += 2)
                inStorage.IntertMdcChsBatch(new MdcChsBatch { ID = id, InStorageDate = (DateTime)dateCounts[i], Count = (int)dateCounts[i + 1], InCount = (int)dateCounts[i + 1], InPrice = 0.1f, OutPrice = 0.2f, PriceCode = "P1" });
        }

        private int Left(string barCode, DateTime inDate)
        {
            // Single throws unless exactly one batch row has that in-date, so the helper also
            // checks that the date picks out one batch.
            return (int)storage.GetMdcBatch(barCode).Rows.Cast<DataRow>().Single(r => (DateTime)r["InStorageDate"] == inDate)["Count"];
        }

        private static string Column(DataTable dt, string column)
        {
            // Values are sorted as strings before they are joined, so row order from the query
            // does not matter. Rows 6904 and 6902 give "6902,6904", and an empty table gives "".
            return string.Join(",", dt.Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(s => s));
        }

        private static DataGridView Grid(string[] cols, params object[][] rows)
        {
            // Without AllowUserToAddRows = false the grid would hold an extra blank new-row that
            // the sale code would also read.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            foreach (string col in cols)
                grid.Columns.Add(col, col);
            foreach (object[] row in rows)
                grid.Rows.Add(row);
            return grid;
        }

        [Fact]
        public void J22_StockItemsShowTheirStockAsTheSumOfTheirBatches()
        {
            // The item has a minimum of 5 and batches of 3 and 4, so its reported stock is 3 + 4 =
            // 7.
            Room("6901", 5);
            Batch("6901", Old, 3);
            Batch("6901", New, 4);
            Assert.True(storage.IsMdcRoomExistBarCode("6901"));
            Assert.Equal(7, storage.GetMdcRoomByCode("6901").Count);
            // An unknown bar code yields a view whose BarCode is null, not a null view.
            Assert.Null(storage.GetMdcRoomByCode("6999").BarCode);
            storage.UpdateMdcRoom(new MdcRoom { BarCode = "6901", Name = "阿莫西林胶囊", ChsCode = "AMXLJN", TypeCode = "T1", MinStorage = 5 });
            // Update_BatchMng runs after UpdateMdcRoom, so its MinStorage of 8 is the value read
            // back below.
            storage.Update_BatchMng(new MdcRoom { BarCode = "6901", MinStorage = 8, IsUnSell = true });
            MdcRoomView view = storage.GetMdcRoomByCode("6901");
            Assert.Equal("阿莫西林胶囊", view.Name);
            Assert.Equal(8, view.MinStorage);
            Assert.True(view.IsUnSell);
            // The chs code is now AMXLJN, yet lowercase "amxl" still finds it, so this lookup
            // ignores case and matches on part of the code.
            Assert.Equal(1, storage.GetMdcRoomByChsCode("amxl", "").Rows.Count);
            // The filter is passed as raw SQL text. With Count 7, "Count>5" keeps the item and
            // "Count>7" drops it.
            Assert.Equal(1, storage.GetMdcRoom("T1", "where Count>5").Rows.Count);
            Assert.Equal(0, storage.GetMdcRoom("where Count>7").Rows.Count);
            // The item is renamed to 6902; the existence checks on either side confirm the key
            // change. DeleteMdcRoom returns the number of rows it removed.
            storage.UpdateBarCode("6901", "6902");
            Assert.True(storage.IsMdcRoomExistBarCode("6902"));
            Assert.Equal(1, storage.DeleteMdcRoom("6902"));
            Assert.False(storage.IsMdcRoomExistBarCode("6902"));

            // With no herbal items the next ID is 1; once ID "1" exists it is 2.
            Assert.Equal(1, storage.GetNewMdcChsRoomID());
            Herb("1", Old, 30);
            Assert.True(storage.IsMdcChsRoomExistID("1"));
            Assert.Equal(2, storage.GetNewMdcChsRoomID());
            Assert.Equal(30, storage.GetMdcChsRoomByCode("1").Count);
            Assert.Equal(1, storage.GetMdcChsRoom("Z1", "where Name='甘草'").Rows.Count);
            Assert.Equal(1, storage.DeleteMdcChsRoom("1"));
        }

        [Fact]
        public void J23_BatchesAreListedUpdatedAndDeleted()
        {
            Room("6901", 0);
            Batch("6901", Old, 3);
            Batch("6901", New, 4);
            DataTable dt = storage.GetMdcBatch("6901");
            // The first row is the Old batch, and each batch row carries the item's Name.
            Assert.Equal(Old, (DateTime)dt.Rows[0]["InStorageDate"]);
            Assert.Equal("阿莫西林", dt.Rows[1]["Name"]);
            // The update is keyed by bar code and InStorageDate, so only the Old batch drops to 2
            // and the New batch keeps 4.
            storage.UpdateMdcBatch(new MdcBatch { BarCode = "6901", InStorageDate = Old, BatchNumber = "B9", Count = 2, InCount = 3, OutPrice = 2.5f, ProductionDate = Unset, EffectiveDate = Unset });
            Assert.Equal(2, Left("6901", Old));
            Assert.Equal(4, Left("6901", New));
            // Deleting with a date removes one batch. The call without a date then removes the one
            // batch that remains, returning 1.
            Assert.Equal(1, storage.DeleteMdcBatch("6901", Old));
            Assert.Equal(1, storage.DeleteMdcBatch("6901"));
            Assert.Equal(0, storage.GetMdcBatch("6901").Rows.Count);

            Herb("1", Old, 30, New, 20);
            storage.UpdateMdcChsBatch(new MdcChsBatch { ID = "1", InStorageDate = New, Count = 15, InCount = 20 });
            // Only the New herb batch changes, to 15. The Old batch keeps 30, and the rows come
            // back Old first.
            Assert.Equal("30,15", string.Join(",", storage.GetMdcChsBatch("1").Rows.Cast<DataRow>().Select(r => r["Count"])));
            Assert.Equal(1, storage.DeleteMdcChsBatch("1", Old));
            Assert.Equal(1, storage.DeleteMdcChsBatch("1"));
        }

        [Fact]
        public void J24_PricesAreKeptPerPriceCodeAndZeroWhenMissing()
        {
            storage.InsertMdcPrice(new MdcPrice { BarCode = "6901", PriceCode = "01", Price = 12.5f });
            Assert.True(storage.IsExistMdcPrice("6901", "01"));
            Assert.False(storage.IsExistMdcPrice("6901", "02"));
            Assert.Equal(12.5f, storage.GetMdcPrice("6901", "01"));
            // A missing bar code and price code pair reads as 0 rather than failing.
            Assert.Equal(0f, storage.GetMdcPrice("6901", "02"));
            storage.UpdateMdcPrice(new MdcPrice { BarCode = "6901", PriceCode = "01", Price = 13 });
            Assert.Equal(13f, (float)storage.SelectMdcPrice("6901", "01").Rows[0]["Price"]);
            // Removing the prices of 6901 makes the later lookup fall back to 0.
            storage.DeleteMdcPrice("6901");
            Assert.Equal(0f, storage.GetMdcPrice("6901", "01"));

            storage.InsertMdcChsPrice(new MdcChsPrice { ChsMdcID = "1", PriceCode = "01", Price = 0.3f });
            storage.UpdateMdcChsPrice(new MdcChsPrice { ChsMdcID = "1", PriceCode = "01", Price = 0.4f });
            Assert.True(storage.IsExistMdcChsPrice("1", "01"));
            Assert.Equal(0.4f, storage.GetMdcChsPrice("1", "01"));
            storage.DeleteMdcChsPrice("1");
            Assert.Equal(0, storage.SelectMdcChsPrice("1", "01").Rows.Count);
        }

        [Fact]
        public void J25_PriceTagsAreAddedChangedAndCleared()
        {
            storage.InsertMdcPriceTag(new MdcPriceTag { BarCode = "6901", Name = "阿莫西林", OutPrice = 2, Count = 1 });
            storage.InsertMdcPriceTag(new MdcPriceTag { BarCode = "6902", Name = "布洛芬", OutPrice = 3, Count = 1 });
            // The update is matched on BarCode, so 6901's Count becomes 5 while 6902 is untouched.
            storage.UpdateMdcPriceTag(new MdcPriceTag { BarCode = "6901", Name = "阿莫西林", OutPrice = 2, Count = 5 });
            Assert.Equal(5, storage.GetMdcPriceTag("6901").Rows[0]["Count"]);
            Assert.Equal(1, storage.DeleteMdcPriceTag("6901"));
            Assert.Equal("6902", Column(storage.GetMdcPriceTag(), "BarCode"));
            // Called without a code, DeleteMdcPriceTag clears what is left, which is the one 6902
            // tag.
            Assert.Equal(1, storage.DeleteMdcPriceTag());

            storage.InsertMdcChsPriceTag(new MdcChsPriceTag { ID = "1", Name = "甘草", OutPrice = 0.2f, Count = 2 });
            storage.UpdateMdcChsPriceTag(new MdcChsPriceTag { ID = "1", Name = "甘草", OutPrice = 0.3f, Count = 2 });
            Assert.Equal(0.3f, storage.GetMdcChsPriceTag("1").Rows[0]["OutPrice"]);
            Assert.Equal(1, storage.DeleteMdcChsPriceTag("1"));
            Assert.Equal(0, storage.GetMdcChsPriceTag().Rows.Count);
        }

        [Fact]
        public void J26_BatchPricesAreFoundByInDateByPriceDateAndByCode()
        {
            Room("6901", 0);
            Batch("6901", Old, 3);
            Batch("6901", New, 4);
            // This lookup filters on InStorageDate, so an Old-to-Old range returns the Old batch.
            Assert.Equal(Old, storage.GetBatchPriceInfoInStr(Old, Old).Rows[0]["InStorageDate"]);
            // The Old batch's price date moves to 2024-03-05, so a March range finds only that
            // batch.
            storage.UpdatePriceDate("6901", Old, new DateTime(2024, 3, 5));
            Assert.Equal(Old, storage.GetBatchPriceInfo(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31)).Rows.Cast<DataRow>().Single()["InStorageDate"]);
            // Without a date, the price date is set to today, which puts the New batch alone in a
            // today-to-today range.
            storage.UpdatePriceDate("6901", New);
            Assert.Equal(New, storage.GetBatchPriceInfo(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>().Single()["InStorageDate"]);
            // Both batches of 6901 match by chs code and by bar code, whatever their price date.
            Assert.Equal(2, storage.GetBatchPriceInfoByChs("amxl").Rows.Count);
            Assert.Equal(2, storage.GetBatchPriceInfo("6901").Rows.Count);

            Herb("1", Old, 30, New, 20);
            // Only the New herb batch gets today's price date, so the Old one drops out of today's
            // range but is still found by its in-date.
            storage.UpdateChsPriceDate("1", New);
            Assert.Equal(New, storage.GetPriceInfo(DateTime.Today, DateTime.Today).Rows.Cast<DataRow>().Single()["InStorageDate"]);
            Assert.Equal(Old, storage.GetPriceInfoByInStr(Old, Old).Rows.Cast<DataRow>().Single()["InStorageDate"]);
            Assert.Equal(2, storage.GetPriceInfoByChs("gc").Rows.Count);
            Assert.Equal(2, storage.GetPriceInfo("1").Rows.Count);
        }

        [Fact]
        public void J27_StockAlertsAndReportsPickTheRightItems()
        {
            // now and later bound a 30-day window in the text form the alert queries take.
            string now = DateTime.Today.ToString("yyyy-MM-dd"), later = DateTime.Today.AddDays(30).ToString("yyyy-MM-dd");
            Room("6901", 5);
            Batch("6901", Old, 3, effective: DateTime.Today.AddDays(10));
            Room("6902", 0);
            Batch("6902", Old, 0, outPrice: 0);
            Room("6903", 1);
            Batch("6903", Old, 4, effective: new DateTime(2020, 1, 1));
            Batch("6903", New, 2);
            Room("6904", 0, true);
            // Selling one unit of 6903 today gives it a sale inside the unsold window, leaving 4 +
            // 2 - 1 = 5 in stock.
            new CheckStorageFCD().CheckOutStorage(new Retail { BarCode = "6903", ConsumptionID = "X1", Count = 1, Discount = 100, RetailDate = DateTime.Today });

            // 6901 holds 3 against a minimum of 5, so it is the only low-stock item.
            Assert.Equal("6901", Column(storage.GetXLittleMdc(), "BarCode"));
            // 6902's only batch is empty and 6904 has no batch, so both count as out of stock,
            // unpriced and without a minimum.
            Assert.Equal("6902,6904", Column(storage.GetXNotInStorage(), "BarCode"));
            Assert.Equal("6902,6904", Column(storage.GetXNoPrice(), "BarCode"));
            Assert.Equal("6902,6904", Column(storage.GetXNoMinStorage(), "BarCode"));
            Assert.Equal("6904", Column(storage.GetXStop(), "BarCode"));
            // 6901 expires 10 days from today, inside the 30-day window. 6903 has a batch that
            // expired in 2020.
            Assert.Equal("6901", Column(storage.GetXEffecting(now, later), "BarCode"));
            Assert.Equal("6903", Column(storage.GetXEffected(now), "BarCode"));
            // 6903 is left out after today's sale. 6902 and 6904, which hold no stock, are not
            // listed either.
            Assert.Equal("6901", Column(storage.GetXUnSelledDetail(now), "BarCode"));
            DataRow msg = storage.GetMdcMsgInfo(now, later, now).Rows[0];
            // These are the summary counts of the lists above, in the same order: Little 1,
            // NotInStorage 2, NoPrice 2, NoMinStorage 2, Stop 1, Effecting 1, Effected 1, UnSelled
            // 1.
            Assert.Equal("1,2,2,2,1,1,1,1", string.Join(",", new[] { "Little", "NotInStorage", "NoPrice", "NoMinStorage", "Stop", "Effecting", "Effected", "UnSelled" }.Select(c => msg[c])));
            // The two-argument overload leaves out the UnSelled column.
            Assert.False(storage.GetMdcMsgInfo(now, later).Columns.Contains("UnSelled"));
            Assert.Equal("6901", Column(storage.GetMdcRoomEffectiving("T1", 30, ""), "BarCode"));
            Assert.Equal("6903", Column(storage.GetMdcRoomEffectived("where Count>0"), "BarCode"));
            // 6901 holds 3, outside its range of 5 to 50. 6903's 5 lies within its range of 1 to
            // 50.
            Assert.Equal("6901", Column(storage.GetMdcRoomNoStorageRange("T1", ""), "BarCode"));
            // All items share the name, and 6904 is excluded by IsUnSell. That leaves 6902 as the
            // one batch with an out price of 0.
            Assert.Equal("6902", Column(storage.GetMdcRoomNoOutPrice("where Name='阿莫西林' and not IsUnSell"), "BarCode"));
            Assert.Equal("6904", Column(storage.GetMdcUnSell(""), "BarCode"));
            Assert.Equal(4, storage.ToMdcRoomExcel("order by BarCode").Rows.Count);

            // A herbal item with no batches shows up as not in stock and unpriced. Its count comes
            // back as a 64-bit value, hence 1L.
            Herb("1");
            Assert.Equal("1", Column(storage.GetZNotInStorage(), "ID"));
            Assert.Equal(1L, storage.GetMdcChsMsgInfo().Rows[0]["NoPrice"]);
        }

        [Fact]
        public void J28_ABatchIsTrackedFromReceiptToSale()
        {
            Room("6901", 0);
            Batch("6901", Old, 5);
            // This records a receipt history line of 5 for the Old batch, which
            // GetInStorageByBarCode reads back.
            storage.ScrapsInStorage(new InStorageHistory { InStorageID = "AX0001", BarCode = "6901", Name = "阿莫西林", Count = 5, Price = 1, InDate = Old, InStorageDate = Old, ProductionDate = Unset, EffectiveDate = Unset });
            // The grid sells 2 units from the Old batch under consumption X1. The receipt of 5,
            // the sale of 2 and the 3 left in the batch can all be traced from bar code and
            // in-date.
            new SellMedicineFCD().SellOut(Grid(new[] { "BarCode", "SellCount", "Discount", "InPrice", "OutPrice", "UnitCode", "InStorageDate", "PriceCode" }, new object[] { "6901", 2, 100, 1, 2, "01", Old, "P1" }), "X1");
            Assert.Equal(1, storage.GetTrackBatch("6901", Old).Rows.Count);
            Assert.Equal(5, Convert.ToInt32(storage.GetInStorageByBarCode("6901").Rows.Cast<DataRow>().Single()["Count"]));
            Assert.Equal(2, storage.GetRetail("6901", Old).Rows.Cast<DataRow>().Single()["Count"]);
            Assert.Equal(3, Left("6901", Old));
        }

        [Fact]
        public void J29_LossesComeOffOneBatchAndFindsMergeIntoIt()
        {
            Room("6901", 0);
            Batch("6901", Old, 5);
            // The New batch is empty, so the scrap lists below show only the Old batch.
            Batch("6901", New, 0);
            Assert.Equal(1, storage.GetScrapsMdcBatchByBarCode("6901").Rows.Count);
            Assert.Equal(1, storage.GetScrapsMdcBatchByChsCode("amxl").Rows.Count);
            // Writing off 2 from the Old batch leaves 5 - 2 = 3.
            storage.ScrapsMdcOutStorage("6901", Old, 2);
            Assert.Equal(3, Left("6901", Old));
            MdcBatch found = new MdcBatch { BarCode = "6901", InStorageDate = Old, Count = 1, InCount = 1, ProductionDate = Unset, EffectiveDate = Unset };
            // A found batch with an existing in-date merges into that batch, giving 3 + 1 = 4. The
            // passed object's InCount is rewritten to 5 + 1 = 6.
            storage.ScrapsInsertMdcBatch(found);
            Assert.Equal(4, Left("6901", Old));
            Assert.Equal(6, found.InCount);
            // An in-date with no batch creates a new batch of 2, and that batch is not reported by
            // IsScrapsInstorage.
            storage.ScrapsInsertMdcBatch(new MdcBatch { BarCode = "6901", InStorageDate = DateTime.Today, Count = 2, InCount = 2, ProductionDate = Unset, EffectiveDate = Unset });
            Assert.Equal(2, Left("6901", DateTime.Today));
            Assert.False(storage.IsScrapsInstorage("6901", DateTime.Today));

            Herb("1", Old, 30);
            // Herb trace: 30, then 10 written off, then 5 found, leaving 25 in the Old batch.
            storage.ScrapsMdcChsOutStorage("1", Old, 10);
            storage.ScrapsInsertMdcChsBatch(new MdcChsBatch { ID = "1", InStorageDate = Old, Count = 5, InCount = 5 });
            Assert.Equal(25, storage.GetScrapsMdcChsBatchByID("1").Rows[0]["Count"]);
            Assert.Equal(1, storage.GetScrapsMdcChsBatchByChsCode("gc").Rows.Count);
        }

        [Fact]
        public void ReceivingAndSellingReadTheRightBatch()
        {
            Room("6901", 0);
            Batch("6901", Old, 3, outPrice: 2);
            Batch("6901", New, 4, outPrice: 3);
            // The batch view returns the most recent batch, New. An unknown bar code gives a view
            // with a null BarCode.
            Assert.Equal(New, inStorage.GetMdcBatchView("6901").InStorageDate);
            Assert.Null(inStorage.GetMdcBatchView("6999").BarCode);
            // The next receipt takes its out price 3 and price code P2 from the latest batch. For
            // an unknown bar code the price code is "".
            MdcBatch next = inStorage.ToMdcBatch(new InStorageView { BarCode = "6901", Count = 6 });
            Assert.Equal(3f, next.OutPrice);
            Assert.Equal("P2", next.PriceCode);
            Assert.Equal("", inStorage.ToMdcBatch(new InStorageView { BarCode = "6999" }).PriceCode);
            inStorage.IntertMdcBatch(next);
            // InStorageDeleteMdcBatch removes one row, leaving the original two batches.
            Assert.Equal(1, inStorage.InStorageDeleteMdcBatch("6901"));
            Assert.Equal(2, storage.GetMdcBatch("6901").Rows.Count);

            SellMedicineFCD sell = new SellMedicineFCD();
            // The sale lookup returns a single row with the oldest in-date, Old, and the item's
            // total of 3 + 4 = 7.
            DataRow first = sell.GetSell("6901").Rows.Cast<DataRow>().Single();
            Assert.Equal(Old, first["InStorageDate"]);
            Assert.Equal(7, first["Count"]);
            Assert.Equal(4, sell.GetBatchSell("6901", New).Rows[0]["Count"]);
            // Once the item is marked as not for sale, the sale lookup returns no rows.
            storage.Update_BatchMng(new MdcRoom { BarCode = "6901", IsUnSell = true });
            Assert.Equal(0, sell.GetSell("6901").Rows.Count);
        }
    }
}

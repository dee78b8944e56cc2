/*
 * Tests the stocktake (CheckStorageFCD), maintenance record (MaintenanceFCD) and database upkeep
 * (SysManageFCD) facades on data built through the other facades. Drug and Herb add items with
 * monthly batches and matching receipt history lines. Sale and HerbSale record paid sales, and
 * Business combines them into one shared scenario. Stocktake records a counted difference against
 * one batch. Assertions read results back through the facades or query tables directly through
 * AccessDataBase, which runs against PostgreSQL, as the pg_tables query shows. The percent field
 * records progress from the upkeep routines.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Model;
using Xunit;

namespace CalmeVik.GBMMS.Tests
{
    public class UpkeepTests : DbTest
    {
        private static readonly DateTime Old = new DateTime(2024, 1, 1), New = new DateTime(2024, 2, 1);
        /// <summary>
        /// From and To reach one day on either side of today, so records dated today or Now fall
        /// inside. The last-year range holds no records at all.
        /// </summary>
        private static readonly DateTime From = DateTime.Today.AddDays(-1), To = DateTime.Today.AddDays(1);
        private static readonly DateTime LastYearFrom = From.AddYears(-1), LastYearTo = To.AddYears(-1);
        private CheckStorageFCD check = new CheckStorageFCD();
        private MaintenanceFCD repair = new MaintenanceFCD();
        private StorageManageFCD storage = new StorageManageFCD();
        private InStorageFCD receive = new InStorageFCD();
        private SellMedicineFCD sell = new SellMedicineFCD();
        private SysManageFCD sys = new SysManageFCD();
        /// <summary>
        /// The value stays -1 until PercentCompleting fires. The handler keeps only the latest
        /// value, so after a run it holds the final percent reported.
        /// </summary>
        private int percent = -1;

        public UpkeepTests()
        {
            sys.PercentCompleting += p => percent = p;
        }

        private static long Rows(string table)
        {
            // count(*) comes back as a 64-bit integer, which is why the result is cast to long.
            return (long)new AccessDataBase().GetScalar("select count(*) from " + table);
        }

        private static string[] Column(DataTable dt, string name)
        {
            return dt.Rows.Cast<DataRow>().Select(r => r[name].ToString()).OrderBy(s => s).ToArray();
        }

        private static string[] Sql(string sql)
        {
            // Sql returns the first column of any query as sorted strings.
            DataTable dt = new AccessDataBase().GetDataTable(sql);
            return Column(dt, dt.Columns[0].ColumnName);
        }

        // A drug with a batch on Old, New, ... for each count, each with its history line.
        private void Drug(string barCode, string chsCode, string typeCode, params int[] counts)
        {
            storage.InsertMdcRoom(new MdcRoom { BarCode = barCode, Name = "阿莫西林", ChsCode = chsCode, TypeCode = typeCode, UnitCode = "01" });
            // Batch i is dated Old plus i months, so counts 5 and 10 give an Old batch of 5 and a
            // New batch of 10. Each history line gets the ID "RX" + i.
            for (int i = 0; i < counts.Length; i++)
            {
                DateTime date = Old.AddMonths(i);
                receive.IntertMdcBatch(new MdcBatch { BarCode = barCode, InStorageDate = date, Count = counts[i], InCount = counts[i], InPrice = 1, OutPrice = 2, PriceCode = "P1" });
                receive.InsertInStorageHistory(new InStorageHistory { InStorageID = "RX" + i, BarCode = barCode, Name = "阿莫西林", Count = counts[i], InStorageDate = date, InDate = date });
            }
        }

        private void Herb(string id, string chsCode, string typeCode, params int[] counts)
        {
            storage.InsertMdcChsRoom(new MdcChsRoom { ID = id, Name = "甘草", ChsCode = chsCode, TypeCode = typeCode, UnitCode = "g" });
            // As in Drug, batch i is dated Old plus i months, and each history line gets the ID
            // "RZ" + i.
            for (int i = 0; i < counts.Length; i++)
            {
                DateTime date = Old.AddMonths(i);
                receive.IntertMdcChsBatch(new MdcChsBatch { ID = id, InStorageDate = date, Count = counts[i], InCount = counts[i], InPrice = 0.1f, OutPrice = 0.2f, PriceCode = "P1" });
                receive.InsertInChsStorageHistory(new InChsStorageHistory { InStorageID = "RZ" + i, ChsMdcID = id, Name = "甘草", Count = counts[i], InStorageDate = date, InDate = date });
            }
        }

        private static DataGridView Grid(string cols, params object[] row)
        {
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            // Column names are split on single spaces, and the one row is added in the same order.
            foreach (string col in cols.Split(' '))
                grid.Columns.Add(col, col);
            grid.Rows.Add(row);
            return grid;
        }

        // A paid sale of count packs (FIFO), with its guide.
        private string Sale(string barCode, int count)
        {
            // The ID is taken before the sale so that the retail lines, the consumption, the
            // payment and the guide line all share it.
            string id = sell.GetNewMdcConsumptionID();
            // The grid always names the Old batch. In Business, though, the second sale comes off
            // the New batch once Old is sold out, as J45 checks.
            sell.SellOut(Grid("BarCode SellCount Discount InPrice OutPrice UnitCode InStorageDate PriceCode", barCode, count, 100, 1, 2, "01", Old, "P1"), id);
            // Sum is count at the out price of 2, and Cost is count at the in price of 1.
            sell.InsertConsumption(new Consumption { ID = id, ConsumptionDate = DateTime.Now, Sum = 2 * count, Cost = count, Worker = UserLogin.UserName });
            sell.SaveConsmPayWay(id, 2 * count, "01");
            sell.InsertGuideRecord(id, 0);
            return id;
        }

        private string HerbSale(string id, int count)
        {
            // Herbal sales get no guide line, so GuideRecord holds only drug sales.
            string cid = sell.GetNewMdcChsConsumptionID();
            sell.SellChsOut(Grid("ChsMdcID SellCount Amount Discount InPrice OutPrice UnitCode InStorageDate PriceCode", id, count, 1, 100, 0.1, 0.2, "g", Old, "P1"), cid);
            sell.InsertConsumption(new Consumption { ID = cid, ConsumptionDate = DateTime.Now, Sum = 0.2f * count, Worker = UserLogin.UserName });
            sell.SaveConsmPayWay(cid, 0.2f * count, "01");
            return cid;
        }

        // Receipts: 6901 in an Old batch of 5 and a New one of 10, herb 88 of 100; sales: all of the Old
        // batch, then 2 from the New one, then 30 g of herb; part repair records for 6901 and 6902 (a batch of 0).
        private string[] Business()
        {
            Drug("6901", "AMXL", "01", 5, 10);
            Drug("6902", "BLG", "01", 0);
            Herb("88", "GC", "01", 100);
            // The voucher IDs match the history IDs of 6901's two receipts. 6902's receipt also
            // carries the ID RX0.
            foreach (string voucher in new[] { "RX0", "RX1" })
                receive.InsertMdcInVouchers(new MdcInVouchers { ID = voucher, VoucherDate = Old, InWorker = "Admin" });
            // ids[0] sells the whole Old batch, ids[1] takes 2 from the New batch, and ids[2]
            // takes 30 g of herb 88.
            string[] ids = { Sale("6901", 5), Sale("6901", 2), HerbSale("88", 30) };
            repair.Insert(new MdcMaintenance { ID = repair.GetNewMaintenanceID(), BarCode = "6901", MaintenanceDate = DateTime.Today, Content = "checked seal" });
            repair.Insert(new MdcMaintenance { ID = repair.GetNewMaintenanceID(), BarCode = "6902", MaintenanceDate = DateTime.Today, Content = "dried" });
            return ids;
        }

        // Counts `counted` where the book says `book`: the difference leaves the batch, a PX line records it.
        private string Stocktake(string barCode, DateTime inDate, int book, int counted)
        {
            // Stocktake IDs start with PX, as J40 checks.
            string id = check.GetNewMdcConsumptionID();
            check.InsertConsumption(new Consumption { ID = id, ConsumptionDate = DateTime.Now, Worker = UserLogin.UserName });
            // The retail line records counted minus book, and the batch loses book minus counted.
            // Book 10 counted as 8 gives a line of -2 and leaves 8.
            check.CheckOutBatchStorage(new Retail { BarCode = barCode, ConsumptionID = id, Count = counted - book, RetailDate = DateTime.Today, InStorageDate = inDate, Discount = 100 }, book - counted);
            return id;
        }

        [Fact]
        public void J40_WesternStocktakeMarksTheCountedBatchChecked()
        {
            Drug("6901", "AMXL", "01", 10, 5);
            // Neither batch has been counted yet, so both are listed as unchecked today.
            Assert.Equal(2, check.GetMdcUnCheckStorage(From, To).Rows.Count);
            string id = Stocktake("6901", Old, 10, 8);
            // The ID is "PX00", then the date as yyMMdd, then a four-digit sequence. The next call
            // returns 0002 because the first consumption now exists.
            Assert.Equal("PX00" + DateTime.Now.ToString("yyMMdd") + "0001", id);
            Assert.EndsWith("0002", check.GetNewMdcConsumptionID());
            Assert.Equal(8, Convert.ToInt32(check.GetCheckBatchStorageItem("6901", Old).Rows[0]["Count"]));
            // Only the counted Old batch is listed as checked, with its item name. The New batch
            // stays unchecked.
            DataRow done = check.GetMdcCheckedStorage(From, To).Rows.Cast<DataRow>().Single();
            Assert.Equal(Old, done["InStorageDate"]);
            Assert.Equal("阿莫西林", done["Name"]);
            Assert.Equal(New, check.GetMdcUnCheckStorage(From, To).Rows.Cast<DataRow>().Single()["InStorageDate"]);
            Assert.Equal(-2, Convert.ToInt32(storage.GetRetail("6901", Old).Rows.Cast<DataRow>().Single()["Count"]));
        }

        [Fact]
        public void J41_HerbalStocktakeMarksTheCountedBatchChecked()
        {
            Herb("88", "GC", "01", 100, 50);
            string id = check.GetNewMdcChsConsumptionID();
            // Herbal stocktake IDs use the PZ prefix.
            Assert.Equal("PZ00" + DateTime.Now.ToString("yyMMdd") + "0001", id);
            check.InsertConsumption(new Consumption { ID = id, ConsumptionDate = DateTime.Now, Worker = UserLogin.UserName });
            // Counting 3 fewer than the book on the New batch takes it from 50 to 47.
            check.CheckOutBatchChsStorage(new RetailChs { ChsMdcID = "88", ConsumptionID = id, Count = -3, RetailDate = DateTime.Today, InStorageDate = New, Discount = 100 }, 3);
            Assert.Equal(47, Convert.ToInt32(check.GetCheckBatchChsStorageItem("88", New).Rows[0]["Count"]));
            Assert.Equal(New, check.GetCheckChsStorage(From, To).Rows.Cast<DataRow>().Single()["InStorageDate"]);
            Assert.Equal(Old, check.GetMdcChsUnCheckStorage(From, To).Rows.Cast<DataRow>().Single()["InStorageDate"]);
        }

        [Fact]
        public void StocktakeListsFollowRangeTypeCodeAndOnlyStocktakeLines()
        {
            Drug("6901", "AMXL", "01", 10, 5);
            Drug("6902", "BLG", "02", 7);
            Herb("88", "GC", "01", 100);
            Herb("89", "DG", "02", 100);
            // Only 6901's Old batch is counted. The sales below add retail lines that are not
            // stocktakes.
            Stocktake("6901", Old, 10, 9);
            // A sale line does not count as a stocktake.
            Sale("6902", 1);
            HerbSale("89", 1);
            // Nothing was counted last year, so every batch is unchecked there. Distinct merges
            // 6901's two batches.
            Assert.Equal(new[] { "6901", "6902" }, Column(check.GetMdcUnCheckStorage(LastYearFrom, LastYearTo), "BarCode").Distinct());
            Assert.Empty(check.GetMdcCheckedStorage(LastYearFrom, LastYearTo).Rows);
            Assert.Single(check.GetMdcCheckedStorage("01", From, To).Rows);
            Assert.Empty(check.GetMdcCheckedStorage("02", From, To).Rows);
            // 6902 has a sale line today but no stocktake, so it is still unchecked under type
            // code 02.
            Assert.Equal(new[] { "6902" }, Column(check.GetMdcUnCheckStorage("02", From, To), "BarCode"));
            Assert.Equal(New, check.GetMdcUnCheckStorageItem("6901").Rows.Cast<DataRow>().Single()["InStorageDate"]);
            Assert.Single(check.GetUnCheckStorageByBarCode("6901", From, To).Rows);
            // The stocktake lookup finds AMXL from its start, "amx".
            Assert.Single(check.GetCheckStorageByCode("amx", From, To).Rows);
            // An empty code matches every unchecked item: 6901's New batch and 6902.
            Assert.Equal(new[] { "6901", "6902" }, Column(check.GetUnCheckStorageByCode("", From, To), "BarCode"));
            Assert.Equal(new[] { "89" }, Column(check.GetMdcChsUnCheckStorage("02", From, To), "ID"));
            Assert.Single(check.GetMdcChsUnCheckStorage("89").Rows);
            Assert.Single(check.GetUnCheckChsStorageByID("88", From, To).Rows);
            Assert.Single(check.GetUnCheckChsStorageByCode("dg", From, To).Rows);
            // The herbs only had sales, so their checked lists stay empty.
            Assert.Empty(check.GetCheckChsStorageByID("88", From, To).Rows);
            Assert.Empty(check.GetCheckChsStorageByCode("gc", From, To).Rows);
        }

        [Fact]
        public void J42_PartRepairRecords()
        {
            Drug("6901", "AMXL", "01", 10);
            Drug("6902", "BLG", "02", 10);
            string id = repair.GetNewMaintenanceID();
            // The first maintenance ID is "1", and the next is "2" once a record exists.
            Assert.Equal("1", id);
            Assert.Equal(1, repair.Insert(new MdcMaintenance { ID = id, BarCode = "6901", MaintenanceDate = DateTime.Today, Content = "seal", Worker = "Admin" }));
            Assert.Equal("2", repair.GetNewMaintenanceID());
            DataRow record = repair.GetMdcMaintenance(From, To).Rows.Cast<DataRow>().Single();
            Assert.Equal("阿莫西林", record["Name"]);
            // with ChsCodeLike on a code matches as an ending only
            Assert.Empty(repair.GetMdcMaintenanceByChsCode("mx", From, To).Rows);
            // Only 6902 has no record in today's range.
            Assert.Equal(new[] { "6902" }, Column(repair.GetUnMdcMaintenance(From, To), "BarCode"));
            // Update is matched on ID and replaces the content, which is read back by ID.
            Assert.Equal(1, repair.Update(new MdcMaintenance { ID = id, BarCode = "6901", MaintenanceDate = DateTime.Today, Content = "resealed", Worker = "Admin" }));
            Assert.Equal("resealed", repair.GetMdcMaintenance(id).Rows[0]["Content"]);
        }

        [Fact]
        public void J43_WholeUnitRepairRecordsHaveTheirOwnSeries()
        {
            Herb("88", "GC", "01", 100);
            Herb("89", "DG", "02", 100);
            // A drug record takes ID 1 from its own series, yet the herbal series below still
            // starts at "1".
            repair.Insert(new MdcMaintenance { ID = repair.GetNewMaintenanceID(), BarCode = "6901", MaintenanceDate = DateTime.Today });
            string id = repair.GetNewChsMaintenanceID();
            Assert.Equal("1", id);
            Assert.Equal(1, repair.Insert(new MdcChsMaintenance { ID = id, ChsMdcID = "88", MaintenanceDate = DateTime.Today, Content = "aired", Worker = "Admin" }));
            Assert.Equal("2", repair.GetNewChsMaintenanceID());
            Assert.Equal("甘草", repair.GetMdcChsMaintenance(From, To).Rows.Cast<DataRow>().Single()["Name"]);
            // Only herb 89 lacks a record today.
            Assert.Equal(new[] { "89" }, Column(repair.GetUnMdcChsMaintenance(From, To), "ID"));
            Assert.Equal(1, repair.Update(new MdcChsMaintenance { ID = id, ChsMdcID = "88", MaintenanceDate = DateTime.Today, Content = "dried" }));
            Assert.Equal("dried", repair.GetMdcChsMaintenance(id).Rows[0]["Content"]);
        }

        [Fact]
        public void RepairListsFollowRangeTypeCodeAndCode()
        {
            Drug("6901", "AMXL", "01", 10);
            Drug("6902", "BLG", "02", 10);
            Herb("88", "GC", "01", 100);
            Herb("89", "DG", "02", 100);
            repair.Insert(new MdcMaintenance { ID = "1", BarCode = "6901", MaintenanceDate = DateTime.Today });
            repair.Insert(new MdcChsMaintenance { ID = "1", ChsMdcID = "88", MaintenanceDate = DateTime.Today });
            // Last year nothing was recorded, so every item is unmaintained there.
            Assert.Empty(repair.GetMdcMaintenance(LastYearFrom, LastYearTo).Rows);
            // Both drugs count as unmaintained in last year's range.
            Assert.Equal(2, repair.GetUnMdcMaintenance(LastYearFrom, LastYearTo).Rows.Count);
            Assert.Single(repair.GetMdcMaintenance("01", From, To).Rows);
            Assert.Empty(repair.GetMdcMaintenance("02", From, To).Rows);
            Assert.Empty(repair.GetUnMdcMaintenance("01", From, To).Rows);
            // "mxl" ends AMXL and so matches, unlike "mx" in J42.
            Assert.Single(repair.GetMdcMaintenanceByChsCode("mxl", From, To).Rows);
            Assert.Empty(repair.GetUnMdcMaintenanceByBarCode("6901", From, To).Rows);
            Assert.Single(repair.GetUnMdcMaintenanceByBarCode("6901", LastYearFrom, LastYearTo).Rows);
            // Without a range, the drug with a record is not reported as unmaintained.
            Assert.Empty(repair.GetUnMdcMaintenanceByBarCode("6901").Rows);
            Assert.Single(repair.GetUnMdcMaintenanceByChsCode("blg", From, To).Rows);
            Assert.Single(repair.GetMdcChsMaintenance("01", From, To).Rows);
            Assert.Equal(new[] { "89" }, Column(repair.GetUnMdcChsMaintenance("02", From, To), "ID"));
            Assert.Single(repair.GetMdcChsMaintenanceByBarCode("88", From, To).Rows);
            // "c" ends GC, so herb 88's record is found.
            Assert.Single(repair.GetMdcChsMaintenanceByChsCode("c", From, To).Rows);
            Assert.Single(repair.GetUnMdcChsMaintenanceByBarCode("89", From, To).Rows);
            // Herb 88 has a record, so it is not unmaintained.
            Assert.Empty(repair.GetUnMdcChsMaintenanceByChsCode("gc", From, To).Rows);
        }

        [Fact]
        public void J44_InitDataBaseLeavesOnlyAdminAndRoleZero()
        {
            Business();
            UserFCD users = new UserFCD();
            // A second role and user are added so the reset can be seen to remove them.
            users.InsertRole(new Role { ID = 1, Name = "店员" });
            users.InsertUser(new UserInfo { ID = 1, Name = "Li", Password = SecurityDES.ConvertSecString("1"), RoleID = 1, IsEffective = true });
            sys.InitDataBase();
            // 90 is the last progress value InitDataBase reports.
            Assert.Equal(90, percent);
            DataRow admin = users.GetUserInfo().Rows.Cast<DataRow>().Single();
            // After the reset only the Admin user with ID 0 and the role with code 0 remain, and
            // Admin can log in with the password given below.
            Assert.Equal("0 Admin", admin["ID"] + " " + admin["Name"]);
            Assert.Equal("0", users.GetRole().Single().Code);
            Assert.True(new LoginFCD().IsLogin(0, "111111"));
            // The reset empties sales, history, stock, maintenance and permission tables.
            foreach (string table in new[] { "Consumption", "GuideRecord", "ConsumptionPay", "Retail", "RetailChs", "InStorageHistory", "InChsStorageHistory", "MdcRoom", "MdcBatch", "MdcChsRoom", "MdcChsBatch", "MdcInVouchers", "MdcMaintenance", "RolePermission" })
                Assert.True(Rows(table) == 0, table);
        }

        [Fact]
        public void J45_AdjustFastKeepsRowsOfBatchesInStockAndDropsTempTables()
        {
            string[] ids = Business();
            // Prices are set for both drugs so the test can see 6902's price go away with its
            // empty batch.
            storage.InsertMdcPrice(new MdcPrice { BarCode = "6901", PriceCode = "01", Price = 3 });
            storage.InsertMdcPrice(new MdcPrice { BarCode = "6902", PriceCode = "01", Price = 4 });
            RegisterPrescribeFCD prescribe = new RegisterPrescribeFCD();
            foreach (string id in ids)
                prescribe.Insert(new RegisterPrescribe { ConsumptionID = id, RegDate = DateTime.Now });
            // A second run finds nothing more to drop.
            foreach (Action adjust in new Action[] { sys.AdjustData, sys.AdjustFast })
            {
                // 6901's Old batch is sold out, so everything tied to ids[0] goes: its retail,
                // consumption, payment, prescription and guide line, along with voucher RX0.
                // ids[1] stays because its New batch still holds 10 - 2 = 8, and ids[2] stays
                // because 70 g of herb remain.
                adjust();
                Assert.Equal(99, percent);
                Assert.Equal(new[] { ids[1] }, Column(storage.GetRetail("6901", New), "ConsumptionID"));
                Assert.Empty(storage.GetRetail("6901", Old).Rows);
                Assert.Equal(new[] { ids[1], ids[2] }, Sql("select ID from Consumption"));
                Assert.Equal(new[] { ids[1], ids[2] }, Sql("select ConsumptionID from ConsumptionPay"));
                Assert.Equal(new[] { ids[1], ids[2] }, Sql("select ConsumptionID from RegisterPrescribe"));
                Assert.Equal(new[] { ids[1] }, Sql("select ConsumptionID from GuideRecord"));
                Assert.Equal(new[] { "RX1" }, Sql("select ID from MdcInVouchers"));
                // Of the receipt history only 6901's New line is kept. 6902's empty batch and its
                // history go.
                Assert.Equal(1, Rows("InStorageHistory"));
                Assert.Equal(1, Rows("RetailChs"));
                Assert.Equal(new[] { "6901" }, Column(repair.GetMdcMaintenance(From, To), "BarCode"));
                Assert.Equal(8, Convert.ToInt32(storage.GetMdcBatch("6901").Rows.Cast<DataRow>().Single()["Count"]));
                // 6902 keeps its item row but loses its batch, its price and its maintenance
                // record.
                Assert.Empty(storage.GetMdcBatch("6902").Rows);
                Assert.True(storage.IsMdcRoomExistBarCode("6902"));
                Assert.Equal(3f, storage.GetMdcPrice("6901", "01"));
                Assert.Equal(0f, storage.GetMdcPrice("6902", "01"));
                // No table whose name starts with temp is left in the public schema.
                Assert.Empty(Sql("select tablename from pg_tables where schemaname = 'public' and tablename like 'temp%'"));
            }
            // A run that stopped after emptying Retail left TempRetail, the only copy of its kept rows.
            new AccessDataBase().ExecuteSql("create table TempRetail as select * from Retail; delete from Retail");
            new SysManageFCD().AdjustData();
            Assert.Equal(new[] { ids[1] }, Column(storage.GetRetail("6901", New), "ConsumptionID"));
        }

        [Fact]
        public void J46_AdjustHisDataDropsHistoryAndRetailOfGoneBatches()
        {
            string[] ids = Business();
            // Deleting the Old batches leaves their sales and receipt history behind for
            // AdjustHisData to remove.
            storage.DeleteMdcBatch("6901", Old);
            storage.DeleteMdcChsBatch("88", Old);
            sys.AdjustHisData();
            Assert.Equal(new[] { ids[1] }, Sql("select ConsumptionID from Retail"));
            // The in-date text is compared with New.ToString(), so both sides use the current
            // culture's date format.
            Assert.Equal(new[] { New.ToString() }, Sql("select InStorageDate from InStorageHistory where BarCode = '6901'"));
            // Herb 88's only batch was Old, so all of its retail and history lines go.
            Assert.Equal(0, Rows("RetailChs"));
            Assert.Equal(0, Rows("InChsStorageHistory"));
            // AdjustHisData leaves the consumption rows in place.
            Assert.Equal(3, Rows("Consumption"));
        }

        [Fact]
        public void J47_ClearDataEmptiesBusinessDataAndKeepsBaseData()
        {
            Business();
            new BaseInfoFCD().Insert(new BaseInfo { MdsType = "X", NodeType = "DW", Code = "999", Name = "盒", ChsCode = "H" });
            long users = Rows("UserInfo"), baseInfos = Rows("BaseInfo");
            sys.ClearData();
            // 75 is the last progress value ClearData reports.
            Assert.Equal(75, percent);
            foreach (string table in new[] { "Consumption", "ConsumptionPay", "Retail", "RetailChs", "InStorageHistory", "InChsStorageHistory" })
                Assert.True(Rows(table) == 0, table);
            Assert.Equal(users, Rows("UserInfo"));
            Assert.Equal(baseInfos, Rows("BaseInfo"));
            // Base data stays after ClearData: both items, the users, the base info and the
            // maintenance records.
            Assert.Equal(2, Rows("MdcRoom"));
            // 6901 still lists a single batch row, holding the 8 units left in the New batch.
            Assert.Equal(8, Convert.ToInt32(storage.GetMdcBatch("6901").Rows.Cast<DataRow>().Single()["Count"]));
            Assert.Equal(2, Rows("MdcMaintenance"));
        }
    }
}

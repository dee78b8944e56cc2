/*
 * Exercises the selling side against a database: till sales drawing stock batch by batch, herbal
 * sales, member cards and top-ups, day pay totals, returns, automatic points-to-cash, out-storage
 * to contact shops and registered prescriptions. Helpers build unbound grids whose column order
 * matches SellCols or ChsCols and stock a drug with an older and a newer batch. A western sale
 * runs through SellOut, InsertConsumption and SaveConsmPayWay in that order. Left and ChsLeft read
 * what is left in a batch, so each test can check how much an operation took and from which batch.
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
    public class SalesTests : DbTest
    {
        /// <summary>
        /// Old and New are the in-storage dates of the two stocked batches; sale and out-storage
        /// rows name a batch by one of them, and Left finds a batch by it.
        /// </summary>
        private static readonly DateTime Old = new DateTime(2024, 1, 1), New = new DateTime(2024, 2, 1);
        /// <summary>
        /// Column order for the sale and out-storage grids; each object array passed to Grid must
        /// list its values in this order.
        /// </summary>
        private static readonly string[] SellCols = { "BarCode", "SellCount", "Discount", "InPrice", "OutPrice", "UnitCode", "InStorageDate", "PriceCode" };
        /// <summary>
        /// Herbal grids add Amount, which SellChsOut multiplies by SellCount: in J31, 3 packs of 10
        /// take 30.
        /// </summary>
        private static readonly string[] ChsCols = { "ChsMdcID", "SellCount", "Amount", "Discount", "InPrice", "OutPrice", "UnitCode", "InStorageDate", "PriceCode" };
        private SellMedicineFCD sell = new SellMedicineFCD();
        private StorageManageFCD storage = new StorageManageFCD();
        private MemberCardFCD member = new MemberCardFCD();

        private static DataGridView Grid(string[] cols, params object[][] rows)
        {
            // AllowUserToAddRows is off, so the grid holds only the given rows and no empty new
            // row reaches the sell and out methods.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            foreach (string col in cols)
                grid.Columns.Add(col, col);
            foreach (object[] row in rows)
                grid.Rows.Add(row);
            return grid;
        }

        // A western drug with an older batch of oldCount and a newer one of newCount.
        private void Stock(string barCode, int oldCount, int newCount)
        {
            // The room entry sells by fraction with a base of 10. Both batches sell at 2 under
            // price code P1; the older one was bought at 1 and the newer at 1.5.
            storage.InsertMdcRoom(new MdcRoom { BarCode = barCode, Name = "阿莫西林", ChsCode = "AMXL", UnitCode = "01", IsFraction = true, FractionBase = 10 });
            InStorageFCD inStorage = new InStorageFCD();
            inStorage.IntertMdcBatch(new MdcBatch { BarCode = barCode, BatchNumber = "B1", InStorageDate = Old, Count = oldCount, InCount = oldCount, InPrice = 1, OutPrice = 2, PriceCode = "P1" });
            inStorage.IntertMdcBatch(new MdcBatch { BarCode = barCode, BatchNumber = "B2", InStorageDate = New, Count = newCount, InCount = newCount, InPrice = 1.5f, OutPrice = 2, PriceCode = "P1" });
        }

        private void ChsStock(string id, int count)
        {
            storage.InsertMdcChsRoom(new MdcChsRoom { ID = id, Name = "甘草", ChsCode = "GC", UnitCode = "g" });
            new InStorageFCD().IntertMdcChsBatch(new MdcChsBatch { ID = id, InStorageDate = Old, Count = count, InCount = count, InPrice = 0.1f, OutPrice = 0.2f, PriceCode = "P1" });
        }

        private int Left(string barCode, DateTime inDate)
        {
            // Single throws unless exactly one batch of the drug has that in-storage date.
            return Convert.ToInt32(storage.GetMdcBatch(barCode).Rows.Cast<DataRow>().Single(r => (DateTime)r["InStorageDate"] == inDate)["Count"]);
        }

        private int ChsLeft(string id)
        {
            // Herbal stock here has one batch per ID, so the first row is the only one.
            return Convert.ToInt32(storage.GetMdcChsBatch(id).Rows[0]["Count"]);
        }

        // Sells count packs of the drug at 2 under a new sale ID, paid by pay way "01".
        private string Sale(string barCode, int count)
        {
            // The grid row sells at discount 100, in price 1 and out price 2, starting from the
            // Old batch. The consumption follows with Sum 2 × count and Cost count, so 5 packs
            // give 10 and 5.
            string id = sell.GetNewMdcConsumptionID();
            sell.SellOut(Grid(SellCols, new object[] { barCode, count, 100, 1, 2, "01", Old, "P1" }), id);
            sell.InsertConsumption(new Consumption { ID = id, ConsumptionDate = DateTime.Now, Sum = 2 * count, Cost = count, Fraction = 0, Worker = UserLogin.UserName });
            sell.SaveConsmPayWay(id, 2 * count, "01");
            return id;
        }

        private void Card(string id, string identity, float cash, float fraction)
        {
            // Phone is 139 followed by the card ID, which J32 and J33 look up; the card starts
            // effective in state 0.
            member.Insert(new MemberCard { ID = id, IdentityCard = identity, Name = "Wang Li", Phone = "139" + id, Cash = cash, Fraction = fraction, IsEffective = true, CardState = "0", CreateDate = DateTime.Now });
        }

        [Fact]
        public void J30_SellingMorePacksThanTheOldestBatchHoldsDrawsDownBothBatches()
        {
            // 3 packs sit in the old batch and 10 in the new. Selling 5 empties the old batch and
            // takes 2 from the new, leaving 8, with one sale line per batch.
            Stock("6901", 3, 10);
            Assert.Equal(1, sell.GetSell("6901").Rows.Count);
            string id = Sale("6901", 5);
            // A sale ID is X, the date as yyMMdd, the user ID in two digits and a five-digit
            // serial starting at 00001.
            Assert.Equal("X" + DateTime.Now.ToString("yyMMdd") + UserLogin.UserID.ToString("00") + "00001", id);
            Assert.Equal(0, Left("6901", Old));
            Assert.Equal(8, Left("6901", New));
            DataTable oldLines = storage.GetRetail("6901", Old), newLines = storage.GetRetail("6901", New);
            Assert.Equal(3, Convert.ToInt32(oldLines.Rows.Cast<DataRow>().Single()["Count"]));
            Assert.Equal(2, Convert.ToInt32(newLines.Rows.Cast<DataRow>().Single()["Count"]));
            Assert.Equal(id, newLines.Rows[0]["ConsumptionID"].ToString());
            // The next sale number follows the highest one of the day.
            string entered = sell.GetNewMdcConsumptionID();
            Assert.EndsWith("00002", entered);
            // A line keeps the price and price code entered at the till, not the batch's.
            sell.SellOut(Grid(SellCols, new object[] { "6901", 1, 100, 1, 1.4f, "01", New, "P2" }), entered);
            // The new line is told apart from the earlier one on the same batch by its sale ID.
            DataRow line = storage.GetRetail("6901", New).Rows.Cast<DataRow>().Single(r => r["ConsumptionID"].ToString() == entered);
            Assert.Equal(1.4f, Convert.ToSingle(line["OutPrice"]));
            Assert.Equal("P2", line["PriceCode"].ToString());
        }

        [Fact]
        public void J31_SellingHerbsTakesPacksTimesAmountFromStock()
        {
            // The grid sells 3 packs of amount 10 at out price 0.25 under P2, so 3 × 10 = 30
            // leaves 70 of 100.
            ChsStock("88", 100);
            string id = sell.GetNewMdcChsConsumptionID();
            // Herbal sale IDs start with Z and the date as yyMMdd.
            Assert.StartsWith("Z" + DateTime.Now.ToString("yyMMdd"), id);
            sell.SellChsOut(Grid(ChsCols, new object[] { "88", 3, 10, 100, 0.1, 0.25, "g", Old, "P2" }), id);
            Assert.Equal(70, ChsLeft("88"));
            // The herbal retail line reads back with the room's name, count 30, and the price and
            // code from the till.
            DataTable lines = member.GetRetailChsList(id);
            Assert.Equal(30, Convert.ToInt32(lines.Rows.Cast<DataRow>().Single()["Count"]));
            Assert.Equal("甘草", lines.Rows[0]["Name"].ToString());
            Assert.Equal(0.25f + "P2", Convert.ToSingle(lines.Rows[0]["OutPrice"]) + lines.Rows[0]["PriceCode"].ToString());
        }

        [Fact]
        public void J32_AMemberCardPaysForASale()
        {
            Card("001", "110101", 100, 0);
            // A card is found by phone 139001, by identity or by ID.
            DataRow card = sell.GetMemberCardByPhone("139001").Rows.Cast<DataRow>().Single();
            Assert.Equal("110101", sell.GetMemberCardByIdentity("110101").Rows[0]["IdentityCard"].ToString());
            // UpdateMemberCard sets cash and points to the values given, so 100 becomes 80 and 0
            // becomes 2; recording the consumption afterwards leaves the card as it is.
            Assert.Equal(1, sell.UpdateMemberCard(card["ID"].ToString(), "110101", 80, 2));
            Assert.Equal(1, sell.InsertMemberConsumption(new MemberConsumption { CardID = "001", IdentityCard = "110101", ConsumptionID = "X1", Consumption = 20, Fraction = 2, Date = DateTime.Now }));
            card = sell.GetMemberCardByID("001").Rows[0];
            Assert.Equal(80f, Convert.ToSingle(card["Cash"]));
            Assert.Equal(2f, Convert.ToSingle(card["Fraction"]));
            Assert.Equal("X1", member.GetMemberConsumption("001", "110101").Rows[0]["ConsumptionID"].ToString());
        }

        [Fact]
        public void J33_GuideRecordsAndDayTotals()
        {
            Stock("6902", 10, 10);
            ChsStock("89", 100);
            // A western sale of 4 is paid 8 by way 01 and a herbal consumption of 5 by way 02; the
            // two pay sums keep them apart.
            string id = Sale("6902", 4);
            string chsId = sell.GetNewMdcChsConsumptionID();
            sell.InsertConsumption(new Consumption { ID = chsId, ConsumptionDate = DateTime.Now, Sum = 5, Worker = UserLogin.UserName });
            sell.SaveConsmPayWay(chsId, 5, "02");
            Assert.Equal(1, sell.InsertGuideRecord(id, 3));
            // Emptying the guide records at logout keeps the sales.
            Assert.Equal(1, sell.DeleteGuideRecord());
            // The western sum groups the day's pay by pay way for the worker, giving one 01 row of
            // 8. Passing % as the worker matches any worker, and the day before has nothing.
            DataTable pays = sell.GetMdcPaySum(DateTime.Now, UserLogin.UserName);
            Assert.Equal("01", pays.Rows.Cast<DataRow>().Single()["PayWay"].ToString());
            Assert.Equal(8f, Convert.ToSingle(pays.Rows[0]["Pay"]));
            Assert.Equal(5f, Convert.ToSingle(sell.GetMdcChsPaySum(DateTime.Now, "%").Rows.Cast<DataRow>().Single()["Pay"]));
            Assert.Empty(sell.GetMdcPaySum(DateTime.Now.AddDays(-1), "%").Rows);
            Card("002", "110102", 0, 0);
            member.InsertMemberFillCash(new MemberFillCash { CardID = "002", IdentityCard = "110102", Cash = 50, Date = DateTime.Now, Worker = "Admin" });
            member.InsertMemberFillCash(new MemberFillCash { CardID = "002", IdentityCard = "110102", Cash = 25.5f, Date = DateTime.Now, Worker = "Admin" });
            // Two top-ups by Admin today are listed with the card's phone and add up to 75.5,
            // returned as decimal; a worker with no top-ups gives 0.
            DataTable fills = sell.GetUserFillMemberCash("Admin", DateTime.Now);
            Assert.Equal(2, fills.Rows.Count);
            Assert.Equal("139002", fills.Rows[0]["Phone"].ToString());
            Assert.Equal(75.5m, sell.GetUserMemberFillCashSum("%", DateTime.Now));
            Assert.Equal(0m, sell.GetUserMemberFillCashSum("Bob", DateTime.Now));
        }

        [Fact]
        public void J34_ReturningMedicineGivesBackStockSaleLinePaymentAndPoints()
        {
            // The sale of 5 spans both batches (3 old, 2 new), yet the return list shows one line
            // of 5 for the sale and bar code.
            Stock("6903", 3, 10);
            string id = Sale("6903", 5);
            Card("003", "110103", 0, 10);
            sell.InsertMemberConsumption(new MemberConsumption { CardID = "003", IdentityCard = "110103", ConsumptionID = id, Consumption = 10, Fraction = 1, Date = DateTime.Now });
            ReturnedMedicineFCD fcd = new ReturnedMedicineFCD();
            DataRow line = fcd.GetReturnMedicine(id).Rows.Cast<DataRow>().Single();
            Assert.Equal(5, Convert.ToInt32(line["Count"]));
            // ReturnCount 2 comes with the line's prices and fraction settings; SUM, Cost and
            // Fraction start empty for ComputeRow to fill.
            string[] cols = { "BarCode", "ConsumptionID", "ReturnCount", "Discount", "InPrice", "OutPrice", "PayWayCode", "RetailDate", "RetailWorker", "UnitCode", "IsFraction", "FractionBase", "SUM", "Cost", "Fraction" };
            DataGridViewRow row = Grid(cols, new object[] { line["BarCode"], id, 2, 100, line["InPrice"], line["OutPrice"], line["PayWayCode"], line["RetailDate"], line["RetailWorker"], line["UnitCode"], line["IsFraction"], line["FractionBase"], null, null, null }).Rows[0];
            // ComputeRow gives SUM 4: two packs at out price 2 with discount 100.
            fcd.ComputeRow(row);
            Assert.Equal(4f, Convert.ToSingle(row.Cells["SUM"].Value));
            // A DBNull fraction base must still compute, and the row then feeds
            // SaveReturnedMedicine with the reason text.
            row.Cells["FractionBase"].Value = DBNull.Value;
            fcd.ComputeRow(row);
            fcd.SaveReturnedMedicine(row, "过敏");
            // Each part of a return is its own call, run here in turn: stock back, sale line
            // count, sale totals, payment, member consumption and card points.
            fcd.ReturnMdcRoom("6903", 2);
            Assert.Equal(1, fcd.UpdateRetail("6903", id, 2));
            Assert.Equal(1, fcd.ReturnConsumption(new Consumption { ID = id, Sum = 4, Cost = 2 }));
            fcd.ReturnPay(id, 4);
            Assert.Equal(1, fcd.ReturnMemberConsumption(id, 1, 4));
            Assert.Equal(1, fcd.UpdateMemberCard("003", "110103", 4, 9));
            // The 2 packs go back to the newer batch, 8 + 2 = 10, though 3 of the sale came from
            // the older one. The sale line drops from 5 to 3, and the 01 payment from 10 to 6.
            Assert.Equal(10, Left("6903", New));
            Assert.Equal(3, Convert.ToInt32(fcd.GetReturnMedicine(id).Rows[0]["Count"]));
            Assert.Equal(6f, Convert.ToSingle(sell.GetMdcPaySum(DateTime.Now, "%").Rows[0]["Pay"]));
            // ReturnMemberConsumption(id, 1, 4) takes 1 point and 4 from the member record, so 10
            // becomes 6 and 1 becomes 0. An unknown sale gives a record with a null ConsumptionID,
            // not a null object, and the card's points end at 9.
            MemberConsumption used = fcd.GetMemberConsumption(id);
            Assert.Equal(6f, used.Consumption);
            Assert.Equal(0f, used.Fraction);
            Assert.Null(fcd.GetMemberConsumption("none").ConsumptionID);
            Assert.Equal(9f, Convert.ToSingle(fcd.GetMemberCardByIdentity("110103").Rows[0]["Fraction"]));
        }

        [Fact]
        public void J35_MemberCardsAreKeptWithStateTopUpsAndUse()
        {
            Card("004", "110104", 10, 0);
            Assert.True(member.IsMemberCardExistIdentity("110104"));
            Assert.True(member.IsMemberCardExistId("004"));
            Assert.False(member.IsMemberCardExistId("005"));
            Assert.Single(member.GetMemberCard().Rows);
            // Name search matches any part of the name, so both Li and Wang find the one card.
            Assert.Single(member.GetMemberCardByName("Li").Rows);
            Assert.Single(member.GetMemberCardByName("Wang").Rows);
            Assert.Empty(member.GetMemberCardByName("Zhao").Rows);
            DataTable states = member.GetMemberCardsStateInfo();
            Assert.True(states.Rows.Count > 1);
            // The test takes the second state row's code and passes its first character. It
            // expects the card to become ineffective and to show that state's name.
            string lost = states.Rows[1]["Code"].ToString();
            Assert.Equal(1, member.Update("110104", false, lost[0], DateTime.Now, "Admin"));
            DataRow card = member.GetMemberCardByID("004").Rows[0];
            Assert.False((bool)card["IsEffective"]);
            Assert.Equal(states.Rows[1]["Name"].ToString(), card["StateName"].ToString());
            member.InsertMemberFillCash(new MemberFillCash { CardID = "004", IdentityCard = "110104", Cash = 20, Date = DateTime.Now, Surplus = 10, Worker = "Admin" });
            // The identity-and-cash update and the full card update each change one card, and the
            // full update also replaces the phone with 138.
            Assert.Equal(1, member.Update("110104", 30));
            Assert.Equal(1, member.Update(new MemberCard { ID = "004", IdentityCard = "110104", Name = "Wang Li", Phone = "138", Cash = 30, IsEffective = true, CardState = "0" }));
            Assert.Equal("138", member.GetMemberCardByPhone("138").Rows[0]["Phone"].ToString());
            // UpdateReturn sets cash to 31, after the full update had left 30.
            Assert.Equal(1, member.UpdateReturn("004", "110104", 31, 5));
            Assert.Equal(31f, Convert.ToSingle(member.GetMemberCardByIdentity("110104").Rows[0]["Cash"]));
            Assert.Single(member.GetMemberFillCashByIdentity("110104").Rows);
            // A consumption at 15:00 is found with a range from that day to that day, so the end
            // day counts in full; a range from the next day on finds nothing.
            sell.InsertMemberConsumption(new MemberConsumption { CardID = "004", IdentityCard = "110104", ConsumptionID = "X2", Consumption = 5, Date = new DateTime(2024, 3, 5, 15, 0, 0) });
            Assert.Single(member.GetMemberConsumption("004", "110104", new DateTime(2024, 3, 5), new DateTime(2024, 3, 5)).Rows);
            Assert.Empty(member.GetMemberConsumption("004", "110104", new DateTime(2024, 3, 6), DateTime.Now).Rows);
            // The fill-cash, consumption and card deletes all go by identity, and each removes one
            // row.
            Assert.Equal(1, member.DeleteMemberFillCash("110104"));
            Assert.Equal(1, member.DeleteMemberConsumption("110104"));
            Assert.Equal(1, member.DeleteMemberCard("110104"));
            Assert.False(member.IsMemberCardExistIdentity("110104"));
        }

        [Fact]
        public void J36_PointsTurnIntoCashOnlyWithAPositiveBase()
        {
            Card("006", "110106", 10, 250);
            Card("007", "110107", 10, 99);
            // ReturnBase is static and shared, so finally restores it whatever the asserts do.
            int oldBase = SysDispositionFCD.ReturnBase;
            try
            {
                // With a base of 0 nothing converts, and the points stay at 250.
                SysDispositionFCD.ReturnBase = 0;
                AutoTimer.AutoMemberReturnMoney();
                Assert.Equal(250f, Convert.ToSingle(member.GetMemberCardByID("006").Rows[0]["Fraction"]));
                // With a base of 100, each full 100 points becomes 1 of cash. 250 points give 2,
                // so cash goes from 10 to 12 and 50 points are left; card 007's 99 points are
                // below one base and change nothing.
                SysDispositionFCD.ReturnBase = 100;
                AutoTimer.AutoMemberReturnMoney();
            }
            finally
            {
                SysDispositionFCD.ReturnBase = oldBase;
            }
            // The conversion is logged as a top-up by worker SS with Surplus 10, equal to the
            // card's cash before it; card 007 gets no top-up row.
            DataRow card = member.GetMemberCardByID("006").Rows[0];
            Assert.Equal(12f, Convert.ToSingle(card["Cash"]));
            Assert.Equal(50f, Convert.ToSingle(card["Fraction"]));
            DataRow fill = member.GetMemberFillCashByIdentity("110106").Rows.Cast<DataRow>().Single();
            Assert.Equal("SS", fill["Worker"].ToString());
            Assert.Equal(10f, Convert.ToSingle(fill["Surplus"]));
            Assert.Equal(99f, Convert.ToSingle(member.GetMemberCardByID("007").Rows[0]["Fraction"]));
            Assert.Empty(member.GetMemberFillCashByIdentity("110107").Rows);
        }

        [Fact]
        public void J37_OutStorageTakesFromStockUnderAContactShop()
        {
            Stock("6904", 3, 10);
            ChsStock("90", 100);
            OutStorageFCD fcd = new OutStorageFCD();
            // An out-storage ID built from code 0003 starts CX03, then the date as yyMMdd and a
            // four-digit serial from 0001.
            string id = fcd.GetNewMdcConsumptionID("0003");
            Assert.Equal("CX03" + DateTime.Now.ToString("yyMMdd") + "0001", id);
            Assert.Equal(1, fcd.InsertOutContactShop(id, "W01"));
            // OutStorage draws like a sale: 4 starting at the Old batch takes its 3, then 1 from
            // the new. OutBatchStorage takes only from the named batch, 5 here and 1 under the
            // second ID, so the new batch ends at 10 - 1 - 5 - 1 = 3.
            fcd.OutStorage(Grid(SellCols, new object[] { "6904", 4, 100, 1, 2, "01", Old, "P1" }), id);
            fcd.OutBatchStorage(Grid(SellCols, new object[] { "6904", 5, 100, 1, 2, "01", New, "P1" }), id);
            // A second out-storage on the day takes the next number.
            string second = fcd.GetNewMdcConsumptionID("0003");
            Assert.EndsWith("0002", second);
            fcd.InsertOutContactShop(second, "W02");
            fcd.OutBatchStorage(Grid(SellCols, new object[] { "6904", 1, 100, 1, 2, "01", New, "P1" }), second);
            Assert.Equal(0, Left("6904", Old));
            Assert.Equal(3, Left("6904", New));
            // The new batch's out lines total 1 + 5 + 1 = 7, and each keeps the contact shop of
            // its out-storage ID: two under W01 and one under W02.
            DataTable outLines = storage.GetOutRetail("6904", New);
            Assert.Equal(7, outLines.Rows.Cast<DataRow>().Sum(r => Convert.ToInt32(r["Count"])));
            Assert.Equal("W01 W01 W02", string.Join(" ", outLines.Rows.Cast<DataRow>().Select(r => r["ContactShopCode"]).OrderBy(c => c)));
            string chsId = fcd.GetNewMdcChsConsumptionID("0003");
            Assert.StartsWith("CZ03", chsId);
            // Herbal out grids leave out Amount, so counts are taken as they are: 30 + 20 from 100
            // leaves 50, in two lines.
            string[] cols = ChsCols.Where(c => c != "Amount").ToArray();
            fcd.OutChsStorage(Grid(cols, new object[] { "90", 30, 100, 0.1, 0.2, "g", Old, "P1" }), chsId);
            fcd.OutBatchChsStorage(Grid(cols, new object[] { "90", 20, 100, 0.1, 0.2, "g", Old, "P1" }), chsId);
            Assert.Equal(50, ChsLeft("90"));
            Assert.Equal(2, storage.GetOutRetailChs("90", Old).Rows.Count);
            Assert.EndsWith("0002", fcd.GetNewMdcChsConsumptionID("0003"));
        }

        [Fact]
        public void J38_StagedOutStorageListsAreKeptAndCleared()
        {
            Stock("6905", 1, 1);
            OutStorageFCD fcd = new OutStorageFCD();
            // Update changes the staged 6905 line to out price 2.5 and count 2, the two packs
            // stocked (1 old, 1 new).
            Assert.Equal(1, fcd.Insert("6905", 2, 3));
            Assert.Equal(1, fcd.Update("6905", 2.5f, 2));
            // The staged list, bound to a grid, goes out as it is.
            DataGridView staged = new DataGridView { AllowUserToAddRows = false, BindingContext = new BindingContext(), DataSource = fcd.GetOutMdcStorage() };
            Assert.Equal("阿莫西林", staged.Rows[0].Cells["Name"].Value.ToString());
            // Out-storage leaves the staged list as it was: the 6905 line is still there for
            // Delete(code), and the no-argument Delete then clears the 6906 line.
            fcd.OutStorage(staged, fcd.GetNewMdcConsumptionID("0003"));
            Assert.Equal(0, Left("6905", Old) + Left("6905", New));
            Assert.Equal(2.5f, Convert.ToSingle(storage.GetOutRetail("6905", Old).Rows[0]["OutPrice"]));
            Assert.Equal(1, fcd.Insert("6906", 2, 3));
            Assert.Equal(1, fcd.Delete("6905"));
            Assert.Equal(1, fcd.Delete());
            Assert.Empty(fcd.GetOutMdcStorage().Rows);
            ChsStock("91", 100);
            // Herbal staging works the same way: count 40 at 0.3 leaves 60 of 100, and the out
            // line keeps the 0.3.
            Assert.Equal(1, fcd.InsertChs("91", 0.2f, 30));
            Assert.Equal(1, fcd.UpdateChs("91", 0.3f, 40));
            staged = new DataGridView { AllowUserToAddRows = false, BindingContext = new BindingContext(), DataSource = fcd.GetOutMdcChsStorage() };
            fcd.OutChsStorage(staged, fcd.GetNewMdcChsConsumptionID("0003"));
            Assert.Equal(60, ChsLeft("91"));
            Assert.Equal(0.3f, Convert.ToSingle(storage.GetOutRetailChs("91", Old).Rows[0]["OutPrice"]));
            Assert.Equal(1, fcd.DeleteChs("91"));
            fcd.InsertChs("92", 0.2f, 30);
            Assert.Equal(1, fcd.DeleteChs());
            Assert.Empty(fcd.GetOutMdcChsStorage().Rows);
        }

        [Fact]
        public void J39_APrescriptionIsRegisteredForASale()
        {
            Stock("6907", 3, 10);
            string id = Sale("6907", 5);
            RegisterPrescribeFCD fcd = new RegisterPrescribeFCD();
            // Before registration the check is false and the getter returns null.
            Assert.False(fcd.IsExistRegisterPrescribe(id));
            Assert.Null(fcd.GetRegisterPrescribe(id));
            RegisterPrescribe reg = new RegisterPrescribe { ConsumptionID = id, Name = "Li", Sex = false, Age = 40, Doctor = "Zhao", RegDate = new DateTime(2024, 3, 5) };
            Assert.Equal(1, fcd.Insert(reg));
            reg.Age = 41;
            Assert.Equal(1, fcd.Update(reg));
            RegisterPrescribe got = fcd.GetRegisterPrescribe(id);
            Assert.Equal(41, got.Age);
            Assert.False(got.Sex);
            Assert.Equal("Zhao", got.Doctor);
            // The sale's batch lines come back in the order B1 then B2, one for each batch it drew
            // on, and the sale has no herbal lines.
            DataTable lines = fcd.GetRetailBatch(id);
            Assert.Equal(new[] { "B1", "B2" }, lines.Rows.Cast<DataRow>().Select(r => r["BatchNumber"].ToString()).ToArray());
            Assert.Empty(fcd.GetRetailChsBatch(id).Rows);
            // Deleting by sale ID removes the registration, so the check turns false again.
            Assert.Equal(1, fcd.Delete(id));
            Assert.False(fcd.IsExistRegisterPrescribe(id));
        }
    }
}

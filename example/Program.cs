/*
 * Runs one first start with no form, through the facades alone. It passes a login and licence gate
 * that prints a message and stops on either failure, saves a receiving voucher holding one western
 * line, sells one pack of that line and prints the stock left. The bar code made for the line is
 * the key that both the sale lookup and the final stock query use. The voucher ID and the
 * consumption ID are each fetched once and handed to every call that records that voucher or that
 * sale.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Model;

namespace CalmeVik.GBMMS.Example
{
    /// <summary>
    /// What the program does on a first start, through the facades only: the installer's step,
    /// the Admin login and licence check, then one western drug received into stock and one pack
    /// of it sold.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            LoginFCD.CreateInstallerFile();
            LoginFCD login = new LoginFCD();
            if (!login.IsLogin(0, "111111"))
            {
                Console.WriteLine("Admin's password was not accepted.");
                return;
            }
            // Reached only after the password check, and every read of UserLogin below comes after
            // this call.
            login.SetUserLogin(0);
            if (!new UserFCD().IsOfficialCustomer())
            {
                Console.WriteLine("This copy is not registered and its trial is over.");
                return;
            }
            Console.WriteLine("Logged in as {0} ({1}).", UserLogin.UserName, UserLogin.RoleName);

            InStorageFCD inStorage = new InStorageFCD();
            // The prefix is "RX" plus the time to the second. The ID returned keys the voucher and
            // is also copied onto the line and the history row.
            string voucherID = inStorage.GetNewMdcInVouchersID("RX" + DateTime.Now.ToString("yyyyMMddHHmmss"));
            MdcInVouchers voucher = new MdcInVouchers();
            voucher.ID = voucherID;
            // VoucherNo is the ID's last four characters, e.g. an ID ending in 0007 gives 0007. An
            // ID under four characters long would make Substring throw.
            voucher.VoucherNo = voucherID.Substring(voucherID.Length - 4);
            voucher.VoucherDate = DateTime.Now.Date;
            // Takes the first type listed, so an empty list throws before anything is saved.
            voucher.InStorageType = CommonFCD.GetInStorageType()[0].Code;
            voucher.InWorker = UserLogin.UserName;
            inStorage.InsertMdcInVouchers(voucher);

            InStorageView line = new InStorageView();
            line.InStorageID = voucherID;
            line.BarCode = CommonFCD.GetNewSysBarCode();
            line.ChsCode = "AMXLJN";
            line.Name = "阿莫西林胶囊";
            line.Standards = "0.25g*24";
            line.UnitCode = CommonFCD.GetMdsUnit()[0].Code;
            line.Count = 10;
            line.Price = 8.5f;
            line.BatchNumber = "B" + DateTime.Now.ToString("yyMMdd");
            line.ProductionDate = DateTime.Now.Date.AddMonths(-2);
            line.EffectiveDate = DateTime.Now.Date.AddYears(2);
            line.InDate = DateTime.Now.Date;
            line.Worker = UserLogin.UserName;
            // The stock item, its batch and the history row are all converted from this one view
            // object.
            inStorage.InsertMdcRoom(inStorage.ToMdcRoom(line));
            MdcBatch batch = inStorage.ToMdcBatch(line);
            // A new item has no selling price yet; the receiving form asks for one.
            batch.OutPrice = 12.0f;
            inStorage.IntertMdcBatch(batch);
            InStorageHistory history = inStorage.ToInStorageHistory(line);
            // Set after conversion so the history row carries the voucher ID whatever
            // ToInStorageHistory filled in.
            history.InStorageID = voucherID;
            inStorage.InsertInStorageHistory(history);
            inStorage.UpdateMdcInState(voucherID);
            Console.WriteLine("Received {0} x {1} ({2}) at {3:0.00} on voucher {4}.", line.Count, line.Name, line.BarCode, line.Price, voucherID);

            SellMedicineFCD sell = new SellMedicineFCD();
            // Rows[0] needs a row for the bar code just received; an empty table throws here.
            DataRow item = sell.GetSell(line.BarCode).Rows[0];
            DataGridView grid = new DataGridView();
            // Keeps the grid to the one row added below, with no blank new-row after it.
            grid.AllowUserToAddRows = false;
            foreach (string column in new string[] { "BarCode", "SellCount", "Discount", "InPrice", "OutPrice", "UnitCode", "InStorageDate", "PriceCode" })
                grid.Columns.Add(column, column);
            grid.Rows.Add(line.BarCode, 1, 100, item["InPrice"], item["OutPrice"], line.UnitCode, item["InStorageDate"], item["PriceCode"]);
            // One pack is sold, so one pack's out price is both the sale's Sum and the amount
            // settled, and one pack's in price is its Cost.
            float pay = Convert.ToSingle(item["OutPrice"]);
            // Fetched before SellOut so the grid lines, the Consumption row and the pay record all
            // get this same ID.
            string consumptionID = sell.GetNewMdcConsumptionID();
            sell.SellOut(grid, consumptionID);
            Consumption consumption = new Consumption();
            consumption.ID = consumptionID;
            consumption.ConsumptionDate = DateTime.Now;
            consumption.Sum = pay;
            consumption.Cost = Convert.ToSingle(item["InPrice"]);
            consumption.Worker = UserLogin.UserName;
            sell.InsertConsumption(consumption);
            Bind payWay = sell.GetMdsJS()[0];
            sell.SaveConsmPayWay(consumptionID, pay, payWay.Code);
            Console.WriteLine("Sold 1 x {0} for {1:0.00} ({2}) as sale {3}.", line.Name, pay, payWay.Name, consumptionID);

            Console.WriteLine("Stock left of {0}: {1}.", line.Name, new StorageManageFCD().GetMdcRoomByCode(line.BarCode).Count);
        }
    }
}

/*
 * Builds SMS text from a template by replacing bracketed Persian placeholders with fields of a
 * TaxInfo, and checks whether a template needs the online tax-pay settings and whether those
 * settings are filled in. IsTaxPayInfoValid calls IsOnlineTaxPayInfoSet and, when it fails, shows
 * a message and the OnlineTaxPaySetting dialog before checking again.
 */
using ECP;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;


namespace TabStripApp.Classes
{
    class SMSTaxPayHelper
    {
        /// <summary>
        /// Changes TaxAmount on the passed TaxInfo in place, so the caller's object keeps the
        /// formatted text; a value that does not parse is used unchanged.
        /// </summary>
        public static String GenerateSMS(String RawText,TaxInfo TaxInfo)
        {
            decimal TaxAmount;
            if(decimal.TryParse(TaxInfo.TaxAmount,out TaxAmount))
            {
                // N0 rounds to a whole number and adds the current culture's group separators, for
                // example 15000 becomes 15,000 under an English culture.
                TaxInfo.TaxAmount = string.Format("{0:N0}", TaxAmount);
            }
            // Placeholders absent from RawText leave it unchanged, and a null field removes its
            // placeholder, since String.Replace treats a null new value as empty.
            String Message = RawText
                .Replace("[نام_مشترک]", TaxInfo.CustomerName)
                .Replace("[مبلغ_قبض]", TaxInfo.TaxAmount)
                .Replace("[شناسه_حساب]", TaxInfo.AccountId)
                .Replace("[نام_خانوادگی_مشترک]", TaxInfo.CustomerFamily)
                .Replace("[عنوان_قبض]", TaxInfo.TaxTitle)
                .Replace("[مهلت_پرداخت]", TaxInfo.ExpirationDate)
                .Replace("[لینک_پرداخت]", TaxInfo.PayUrl)
                .Replace("[نام_سازمان]", TaxInfo.VillageName)
                .Replace("[شناسه_واریز]", TaxInfo.VarizId)
                .Replace("[جنسیت_مشترک]", TaxInfo.Gender)
                .Replace("[شماره_حساب]", TaxInfo.AccountNumber)
                .Replace("[نام_بانک]", TaxInfo.BankName)
                .Replace("[شماره_قبض]", TaxInfo.TaxBill_ID)
                .Replace("[مبلغ_بدهکاری]", TaxInfo.Bedehcount)
                .Replace("[کارکرد]", TaxInfo.Karkerd)
            ;

            return Message;
        }

        public static String GenerateSampleSMS(String RawMessage)
        {
            // TaxAmount carries a trailing space, which decimal.TryParse accepts, so the sample
            // still shows the formatted amount.
            TaxInfo ti = new TaxInfo
            {
                AccountId = "1000",
                CustomerFamily = "احمدی",
                CustomerName = "رضا",
                ExpirationDate = PersianDateTimeHelper.ToPersianSimpleDateString(DateTime.Now),
                Gender = "آقای",
                Bedehcount="120000",
                PayUrl = "http://pay.example",
                TaxAmount = "15000" + " ",
                TaxTitle = "عوارض زباله",
                VarizId = "1000021",
                VillageName = "روستای نمونه",
                AccountNumber="1234567890",
                BankName ="ملی",
                TaxBill_ID ="123456",
                Karkerd="120"
            };
            return GenerateSMS(RawMessage, ti);
        }
        
        public static bool IsOnlineTaxPayInfoNeeded(string TemplateMessage)
        {
            try
            {
                // Only the payment-link and account-id placeholders count; a null template throws
                // inside the try and yields false.
                if (TemplateMessage.Contains("[لینک_پرداخت]") || TemplateMessage.Contains("[شناسه_حساب]"))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        static bool IsOnlineTaxPayInfoSet()
        {
            try
            {
                string[] otp = MyAppConfig.GetOnlineTaxPayInfo();
                // Reads entries 2 and 3 of the returned array; a null or shorter array throws and
                // is caught as not set.
                if (String.IsNullOrEmpty(otp[2]) || String.IsNullOrEmpty(otp[3]))
                {
                    return false;
                }
                return true;
            }catch {
                return false;
            }
        }

        public static bool IsTaxPayInfoValid()
        {
            try
            {
                if (!IsOnlineTaxPayInfoSet())
                {
                    // When the settings are missing the user is told, the settings dialog blocks
                    // until closed, and the check runs again so the result reflects what was
                    // saved.
                    PersianMessageBox.Show("اطلاعات پرداخت آنلاین عوارض وارد نشده است. لطفا در پنجره باز شده اقدام به تکمیل کردن اطلاعات نمائید.");
                    SettingApp.OnlineTaxPaySetting otps = new SettingApp.OnlineTaxPaySetting();
                    otps.ShowDialog();
                    if (!IsOnlineTaxPayInfoSet())
                    {
                        return false;
                    }
                    return true;
                }else
                {
                    return true;
                }
            }catch
            {
                return false;
            }
        }
    }
}

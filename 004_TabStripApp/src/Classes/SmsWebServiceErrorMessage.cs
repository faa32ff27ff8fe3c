namespace TabStripApp.Classes
{
    /// <summary>
    /// The text for an error code the SMS web service sends in its code element. Every text holds
    /// the word "خطا", which the callers look for to tell an error from a result.
    /// </summary>
    class SmsWebServiceErrorMessage
    {
        string _message;

        public string Message
        {
            get { return _message; }
        }

        public SmsWebServiceErrorMessage(int code)
        {
            switch (code)
            {
                case 461:
                    _message = "خطا: نام کاربری یا رمز عبور سامانه پیامک اشتباه است";
                    break;
                case 463:
                    _message = "خطا: شما شماره اختصاصی ندارید";
                    break;
                case 464:
                    _message = "خطا: شماره اختصاصی اشتباه می باشد";
                    break;
                case 465:
                    _message = "خطا در نداشتن اعتبار";
                    break;
                case 469:
                    _message = "خطا: لطفا زمان ارسال پیام را بررسی نمایید";
                    break;
                default:
                    _message = "خطا در نرم افزار-تنظیمات سامانه پیامک را دوباره وارد کنید";
                    break;
            }
        }
    }
}

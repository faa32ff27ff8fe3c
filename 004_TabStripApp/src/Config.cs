/// <summary>
/// The village configuration as ConfigManager.GetCfg reads it: every value is fixed by the
/// constructor and exposed only through getters.
/// </summary>
public class Config
{
    /// <summary>
    /// These fields are set only in the constructor, and no member here writes to them again.
    /// </summary>
    private string _city;
    private string _bakhsh;
    private string _village;
    private string _block;
    private string _desc;
    private string _accountnumber;
    private int _abonman;
    /// <summary>
    /// Only the array reference is stored, and Arm returns that same reference. Changing its bytes
    /// changes them for every holder of this Config and for the array that was passed in.
    /// </summary>
    private byte[] _arm;
    private string _website;
    private int _contorkharab;
    private int _faghedecontor;
    private int _round;
    private int _duration;
    /// <summary>
    /// Tax is a decimal stored exactly as given, without rounding or a range check.
    /// </summary>
    private decimal _tax;
    private bool _maliatbarabonman;
    private bool _maliatbarparametrha;

    public string City { get { return _city; } }
    public string Bakhsh { get { return _bakhsh; } }
    public string Village { get { return _village; } }
    public string Block { get { return _block; } }
    public string Desc { get { return _desc; } }
    public string AccountNumber { get { return _accountnumber; } }
    public int Abonman { get { return _abonman; } }
    public byte[] Arm { get { return _arm; } }
    public string WebSite { get { return _website; } }
    public int ContorKharab { get { return _contorkharab; } }
    public int FaghedeContor { get { return _faghedecontor; } }
    public int Round { get { return _round; } }
    public int Duration { get { return _duration; } }
    public decimal Tax { get { return _tax; } }
    public bool MaliatBarAbonman { get { return _maliatbarabonman; } }
    public bool MaliatBarParametrha { get { return _maliatbarparametrha; } }

    /// <summary>
    /// All sixteen values are assigned by position. Runs of same-typed parameters, such as the four
    /// ints contorKharab, faghedeContor, round and duration, can be swapped without a compile
    /// error.
    /// </summary>
    public Config(string city, string bakhsh, string village, string block, string desc, string accountNumber, int abonman, byte[] arm, string webSite, int contorKharab, int faghedeContor, int round, int duration, decimal tax, bool maliatBarAbonman, bool maliatBarParametrha)
    {
        _city = city;
        _bakhsh = bakhsh;
        _village = village;
        _block = block;
        _desc = desc;
        _accountnumber = accountNumber;
        _abonman = abonman;
        _arm = arm;
        _website = webSite;
        _contorkharab = contorKharab;
        _faghedecontor = faghedeContor;
        _round = round;
        _duration = duration;
        _tax = tax;
        _maliatbarabonman = maliatBarAbonman;
        _maliatbarparametrha = maliatBarParametrha;
    }
}

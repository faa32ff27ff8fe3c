/*
 * Carries one participation record as plain values: the constructor copies its arguments into
 * private fields, and every property only has a getter, so outside code cannot change an instance
 * after it is built. The type does no validation, conversion or database work of its own.
 */
using System;

namespace TabStripApp.Classes
{
    class Participation
    {
        int _paticipationnum;
        /// <summary>
        /// Kept as long, unlike the int participation number, so callers reading it must use a
        /// 64-bit value.
        /// </summary>
        long _documentnum;
        string _s_m;
        int _familycount;
        int _unitcount;
        string _city;
        string _section;
        string _village;
        string _block;
        string _postalcode;
        string _pelak;
        string _address;
        string _cserial;
        /// <summary>
        /// Stored as a string; no date parsing or format check happens here.
        /// </summary>
        string _cinstalldate;
        string _ghotrensheab;
        int _usetype;
        int _group;
        string _description;
        /// <summary>
        /// An int rather than a bool, so IsWorking is compared as a number by callers.
        /// </summary>
        int _isworking;
        long _credit;
        int _contorcountlength;
        bool _active_participation;

        public int ParticipationNum
        {
            get { return _paticipationnum; }
        }
        public long DocumentNum
        {
            get { return _documentnum; }
        }
        public string S_M
        {
            get { return _s_m; }
        }
        public int FamilyCount
        {
            get { return _familycount; }
        }
        public int UnitCount
        {
            get { return _unitcount; }
        }
        public string City
        {
            get { return _city; }
        }
        public string Section
        {
            get { return _section; }
        }
        public string Village
        {
            get { return _village; }
        }
        public string Block
        {
            get { return _block; }
        }
        public string PostalCode
        {
            get { return _postalcode; }
        }
        public string Pelak
        {
            get { return _pelak; }
        }
        public string Address
        {
            get { return _address; }
        }
        public string CSerial
        {
            get { return _cserial; }
        }
        public string CInstallDate
        {
            get { return _cinstalldate; }
        }
        public string GhotrEnsheab
        {
            get { return _ghotrensheab; }
        }
        public int UseType
        {
            get { return _usetype; }
        }
        public int Group
        {
            get { return _group; }
        }
        public string Description
        {
            get { return _description; }
        }
        public long Credit
        {
            get { return _credit; }
        }
        public int IsWorking
        {
            get { return _isworking; }
        }
        public int ContorCountLength
        {
            get { return _contorcountlength; }
        }

        /// <summary>
        /// Property name spelled ActiceParticipation as it stands; it returns
        /// _active_participation.
        /// </summary>
        public bool ActiceParticipation
        {
            get { return _active_participation; }
        }
        
        /// <summary>
        /// Arguments are positional and many share the string or int type, so swapping two at a
        /// call site still compiles but stores values in the wrong fields. Keep callers in the same
        /// order as this parameter list.
        /// </summary>
        public Participation(int participationnum, long documentnum,
            String s_m, int familycount,int unitcount,String city,
            String section,String village,String block,String postalcode,
            String pelak,String address,String cserial,String cinstalldate,
            String ghotrensheab,int usetype,int group,String description,int isworking,
            int contorcountlength, bool active_participation)
        {
            // Each argument is stored as given, without trimming or null checks, so null strings
            // pass straight through to the properties.
            _paticipationnum = participationnum;
            _documentnum = documentnum;
            _s_m = s_m;
            _familycount = familycount;
            _unitcount = unitcount;
            _city = city;
            _section = section;
            _village = village;
            _block = block;
            _postalcode = postalcode;
            _pelak = pelak;
            _address = address;
            _cserial = cserial;
            _cinstalldate = cinstalldate;
            _ghotrensheab = ghotrensheab;
            _usetype = usetype;
            _group = group;
            _description = description;
            _isworking = isworking;
            // isworking comes before contorcountlength in the parameter list.
            _contorcountlength = contorcountlength;
            _active_participation = active_participation;
            
        }
    }
}

/*
 * Holds one contact as eleven values that the constructor sets once and that are read through
 * getters. The date fields are plain strings kept as given, so they are neither parsed nor
 * checked. ContactId is a Guid and Pishvand an int, so those two can never be null, while any
 * string field may be.
 */
using System;

/// <summary>
/// One phone-book entry. Global namespace, as ContactManager (TabStripApp) and UserGroupManager
/// (WaterBilling) both use it without a using. Values are stored as given.
/// </summary>
public class Contact
{
    Guid _contactId;
    string _name;
    string _phoneNumber;
    string _tel;
    string _brithdayDate;
    string _marriedDate;
    string _registerDate;
    string _endBimeh;
    string _email;
    string _desc;
    int _pishvand;

    public Guid ContactId
    {
        get { return _contactId; }
    }
    public string Name
    {
        get { return _name; }
    }
    public string PhoneNumber
    {
        get { return _phoneNumber; }
    }
    public string Tel
    {
        get { return _tel; }
    }
    public string BrithdayDate
    {
        get { return _brithdayDate; }
    }
    public string MarriedDate
    {
        get { return _marriedDate; }
    }
    public string RegisterDate
    {
        get { return _registerDate; }
    }
    public string EndBimeh
    {
        get { return _endBimeh; }
    }
    public string Email
    {
        get { return _email; }
    }
    public string Desc
    {
        get { return _desc; }
    }
    public int Pishvand
    {
        get { return _pishvand; }
    }

    /// <summary>
    /// The regDate parameter feeds RegisterDate. Nine of the eleven parameters are strings, so
    /// their position is the only thing that keeps each value in the right field.
    /// </summary>
    public Contact(Guid contactId, string name, string phoneNumber, string tel, string brithdayDate, string marriedDate, string regDate, string endBimeh, string email, string desc, int pishvand)
    {
        _contactId = contactId;
        _name = name;
        _phoneNumber = phoneNumber;
        _tel = tel;
        _brithdayDate = brithdayDate;
        _marriedDate = marriedDate;
        _registerDate = regDate;
        _endBimeh = endBimeh;
        _email = email;
        _desc = desc;
        _pishvand = pishvand;
    }
}

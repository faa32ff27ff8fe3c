using System;

namespace WaterBilling
{
    /// <summary>
    /// A contact group; ContactCount is the count stored with the group, GroupIdentifier its kind.
    /// </summary>
    public class UserGroup
    {
        Guid _groupId;
        string _name;
        int _contactCount;
        int _groupIdentifier;

        public Guid GroupId
        {
            get { return _groupId; }
        }
        public string Name
        {
            get { return _name; }
        }
        public int ContactCount
        {
            get { return _contactCount; }
        }
        public int GroupIdentifier
        {
            get { return _groupIdentifier; }
        }

        public UserGroup(Guid groupId, string name, int contactCount, int groupIdentifier)
        {
            _groupId = groupId;
            _name = name;
            _contactCount = contactCount;
            _groupIdentifier = groupIdentifier;
        }
    }
}

// Stand-in for WMI (System.Management), which Mono does not implement: it answers
// "select * from win32_logicaldisk" from this machine's drives (System.IO.DriveInfo), whose
// DriveType values are WMI's codes. Only the members that DiskFind uses are here.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class SelectQuery
    {
        public string QueryString;

        public SelectQuery(string queryString)
        {
            QueryString = queryString;
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
            set { properties[propertyName] = value; }
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly SelectQuery query;

        public ManagementObjectSearcher(SelectQuery query)
        {
            this.query = query;
        }

        public IEnumerable<ManagementObject> Get()
        {
            if (query.QueryString.IndexOf("win32_logicaldisk", StringComparison.OrdinalIgnoreCase) < 0)
                throw new NotSupportedException("This stand-in answers only win32_logicaldisk: " + query.QueryString);
            var disks = new List<ManagementObject>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                var disk = new ManagementObject();
                disk["Name"] = drive.Name;
                disk["DriveType"] = ((int)drive.DriveType).ToString();
                disks.Add(disk);
            }
            return disks;
        }
    }
}

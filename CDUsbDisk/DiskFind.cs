/*
 * Lists the logical drives whose WMI DriveType equals a given code, by querying win32_logicaldisk
 * and collecting each matching drive's Name, such as "E:", into an ArrayList.
 */
using System;
using System.Collections;
using System.Management;
using System.Runtime.InteropServices;

namespace CDUsbDisk
{
    public class DiskFind
    {
        public String cdlen;

        [DllImport("kernel32.dll")]
        internal static extern uint GetLogicalDriveStrings(uint nBufferLength, IntPtr lpBuffer);

        [DllImport("kernel32.dll")]
        internal static extern uint GetDriveType(string lpRootPathName);

        public ArrayList FinaUsb(String dex)
        {
            // A caller passing "1" gets drives whose DriveType is 5.
            if (dex == "1")
            {
                dex = "5";
            }
            ArrayList list = new ArrayList();
            SelectQuery selectQuery = new SelectQuery("select * from win32_logicaldisk");
            ManagementObjectSearcher objectSearcher = new ManagementObjectSearcher(selectQuery);
            foreach (ManagementObject disk in objectSearcher.Get())
            {
                // The comparison is on the text form of the number, so dex must be written like
                // "2"; a null dex matches no drive.
                if ((disk["DriveType"].ToString() == dex))
                {
                    list.Add(disk["Name"].ToString());
                }
            }
            return list;
        }
    }
}

using System.Data;
using System.IO;

namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        public partial class FrameworkInfomation
        {
            /// <summary>
            /// The framework is older than the one the server offers (the platform then shows its
            /// low-version notice); false until a version check says so.
            /// </summary>
            public static bool LowVarsion = false;

            /// <summary>
            /// Reads the update's information file (XML) into the system variables (DsSysVar); called
            /// by the platform login before it shows the update notes, declared nowhere in the first commit.
            /// </summary>
            public static void LoadXmlInfo(string xmlInfoPath)
            {
                if (!File.Exists(xmlInfoPath))
                {
                    return;
                }
                DataSet ds = new DataSet();
                ds.ReadXml(xmlInfoPath);
                DsSysVar = ds;
            }
        }
    }
}

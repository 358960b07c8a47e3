// Refresh of a certificate record, which the collection screen (029 CertificationCollectingViewModel.AuditFeedbackPrint) calls on
// IDataInfo but no entity declares: written from that caller.
using System.Reflection;

namespace CertificationEntities
{
    public static class IDataInfoExtensions
    {
        /// <summary>
        /// 刷新: the record's change notice raised for all its properties (an empty name), so every bound value is
        /// read again; records without a NotifyPropertyChanged(string) / RaisePropertyChanged(string) are left as they are.
        /// </summary>
        public static void Refresh(this IDataInfo dataInfo)
        {
            if (dataInfo == null)
                return;
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo notify = dataInfo.GetType().GetMethod("NotifyPropertyChanged", flags, null, new[] { typeof(string) }, null)
                ?? dataInfo.GetType().GetMethod("RaisePropertyChanged", flags, null, new[] { typeof(string) }, null)
                ?? dataInfo.GetType().GetMethod("OnPropertyChanged", flags, null, new[] { typeof(string) }, null);
            if (notify != null)
                notify.Invoke(dataInfo, new object[] { string.Empty });
        }
    }
}

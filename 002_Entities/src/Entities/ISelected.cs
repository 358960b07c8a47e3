using System.ComponentModel;

namespace Entities
{
    /// <summary>选中类接口.
    /// 
    /// </summary>
    public interface ISelected:INotifyPropertyChanged
    {
        /// <summary>选中.
        /// 默认值为否
        /// </summary>
        bool Selected { get; set; }
    }
}

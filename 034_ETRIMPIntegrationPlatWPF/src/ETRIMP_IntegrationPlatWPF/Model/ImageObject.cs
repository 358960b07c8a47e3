/*
 * Bindable image entry holding a path, time text, title and a current-position flag; each setter
 * stores the value and then passes the property's name to RaisePropertyChanged.
 */
using System.Windows;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
   /// <summary>
   /// 图片对象
   /// </summary>
   internal class ImageObject : ObservableObject
   {
      #region 字段

      /// <summary>
      /// The field is typed object but is written only through the string setter, so the getter's
      /// cast returns the stored string or null.
      /// </summary>
      private object imagePath;
      public string ImagePath
      {
         get { return (string)imagePath; }
         set
         {
            imagePath = value;
            // This literal must stay identical to the property name if the property is renamed.
            this.RaisePropertyChanged("ImagePath");
         }
      }

      private object time;
      public string Time
      {
         get { return (string)time; }
         set
         {
            time = value;
            this.RaisePropertyChanged("Time");
         }
      }

      private object title;
      public string Title
      {
         get { return (string)title; }
         set
         {
            title = value;
            this.RaisePropertyChanged("Title");
         }
      }

      private bool currentPos;
      public bool CurrentPos
      {
         get { return currentPos; }
         set
         {
            currentPos = value;
            this.RaisePropertyChanged("CurrentPos");
         }
      }
      #endregion
   }

}

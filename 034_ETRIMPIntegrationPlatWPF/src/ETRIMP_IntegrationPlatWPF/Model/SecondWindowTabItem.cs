/*
 * Bindable tab entry with a number, title, tab name, preview visibility and page-count text, plus
 * a command that opens a print preview of the tab. Each setter stores the value and passes the
 * property's name to RaisePropertyChanged. The command acts on the shared
 * PrintPreviewWindow.instance: it collapses that window's PrintVisibily, OkVisibility and
 * DelareVisibility, then calls ShowPreview with TabName.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
   internal class SecondWindowTabItem : ObservableObject
   {
      #region 字段

      private int num;
      public int Num
      {
         get { return num; }
         set
         {
            num = value;
            this.RaisePropertyChanged("Num");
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

      private object tabName;
      public string TabName
      {
         get { return (string)tabName; }
         set
         {
            tabName = value;
            this.RaisePropertyChanged("TabName");
         }
      }

      private Visibility isPreview;
      public Visibility IsPreview
      {
         get { return isPreview; }
         set
         {
            isPreview = value;
            this.RaisePropertyChanged("IsPreview");
         }
      }

      private object printPageCount;
      public string PrintPageCount
      {
         get { return (string)printPageCount; }
         set
         {
            printPageCount = value;
            this.RaisePropertyChanged("PrintPageCount");
         }
      }
      #endregion

      #region 命令
      /// <summary>
      /// Each read of this property builds a new RelayCommand around previewFun.
      /// </summary>
      public ICommand PreviewCommand
      {
         get { return new RelayCommand(previewFun); }
      }
      #endregion

      #region Constructor
      public SecondWindowTabItem()
      {

      }
      #endregion

      #region 方法
      private void previewFun()
      {
         // The three visibility settings come before ShowPreview, so the preview opens with those
         // controls already hidden. Any exception here, including one from a null instance or an
         // instance of another type, ends in the empty catch, and the command then does nothing.
         try
         {
            ((PrintPreviewWindow)PrintPreviewWindow.instance).PrintVisibily = Visibility.Collapsed;

            ((PrintPreviewWindow)PrintPreviewWindow.instance).OkVisibility = Visibility.Collapsed;

            ((PrintPreviewWindow)PrintPreviewWindow.instance).DelareVisibility = Visibility.Collapsed;

            ((PrintPreviewWindow)PrintPreviewWindow.instance).ShowPreview(this.TabName);
         }
         catch (Exception)
         {
         }
      }
      #endregion
   }
}

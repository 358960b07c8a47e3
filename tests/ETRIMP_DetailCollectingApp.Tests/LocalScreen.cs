using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Threading;
using ETRIMP_Common;
using ETRIMP.Tests;
using Xunit;

// one program state (the database folder, the edition, the application) at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ETRIMP_DetailCollectingApp.Tests
{
    /// <summary>
    /// The program's surroundings in a test: the local SQLite database of the SC edition (报关) in a folder of its
    /// own (DataConfig.xml's |DataDirectory|) with the tables of 010's schema file DetailCollecting.sql, of 003's
    /// BusinessLogic.sql (the business types) and of 042's FeedbackReadIn.sql (shyd_fk, which a table choice lists), and
    /// the WPF application, as the start makes them. As in the program, the application's thread runs the code and its
    /// dispatcher: one thread creates the application once and runs each test's body (OnUiThread).
    /// </summary>
    public abstract class LocalScreen : IDisposable
    {
        private readonly LocalDatabase local;
        private static byte[] schema;
        private readonly string fieldMapDir;
        private static readonly object fieldMapLock = new object();
        private static int fieldMapUsers;
        private static readonly object uiLock = new object();
        private static Dispatcher uiDispatcher;

        protected LocalScreen()
        {
            local = new LocalDatabase("jt010");
            GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.报关;
            // the tables are made once (each statement opens the encrypted database anew, which is slow) and the file copied
            string file = Path.Combine(local.Dir, GlobalSystemParam.LocalBaseName);
            if (schema == null)
            {
                local.CreateTables("DetailCollecting.sql", "BusinessLogic.sql", "FeedbackReadIn.sql");
                schema = File.ReadAllBytes(file);
            }
            else
                File.WriteAllBytes(file, schema);
            // the field map beside the program, where BizXMLLogic reads it (BaseDirectory + "XMLInfo/..."; Mono's lacks the
            // closing separator, so it looks in a folder next to the test output): copied there by the first test that
            // needs it and removed by the last one done (counted, so test classes run side by side keep it meanwhile)
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            if (!bin.EndsWith("/") && !bin.EndsWith("\\"))
            {
                fieldMapDir = bin + "XMLInfo";
                lock (fieldMapLock)
                {
                    if (fieldMapUsers++ == 0)
                    {
                        Directory.CreateDirectory(fieldMapDir);
                        File.Copy(Path.Combine(bin, "XMLInfo", "EntityInfo.xml"), Path.Combine(fieldMapDir, "EntityInfo.xml"), true);
                    }
                }
            }
        }

        private static Dispatcher StartUiThread()
        {
            Dispatcher dispatcher = null;
            using (ManualResetEvent started = new ManualResetEvent(false))
            {
                Thread thread = new Thread(() =>
                {
                    Activator.CreateInstance(Wpf("System.Windows.Application"));
                    dispatcher = Dispatcher.CurrentDispatcher;
                    started.Set();
                    Dispatcher.Run();
                });
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                started.WaitOne();
            }
            return dispatcher;
        }

        /// <summary>the test's body on the application's thread; its failure is the test's</summary>
        protected static void OnUiThread(Action body)
        {
            lock (uiLock)
            {
                if (uiDispatcher == null)
                    uiDispatcher = StartUiThread();
            }
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                uiDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    try { body(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }));
                done.WaitOne();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public void Dispose()
        {
            local.Dispose();
            if (fieldMapDir != null)
            {
                lock (fieldMapLock)
                {
                    if (--fieldMapUsers == 0)
                        Directory.Delete(fieldMapDir, true);
                }
            }
        }

        /// <summary>a WPF type (the test-run stand-in under Mono)</summary>
        protected static Type Wpf(string name)
        {
            return Type.GetType(name + ", PresentationFramework", true);
        }

        /// <summary>a table's radio button: its caption, and the table's name as Tag</summary>
        protected static object Radio(string content, string tag)
        {
            object radio = Activator.CreateInstance(Wpf("System.Windows.Controls.RadioButton"));
            radio.GetType().GetProperty("Content").SetValue(radio, content);
            radio.GetType().GetProperty("Tag").SetValue(radio, tag);
            return radio;
        }

        /// <summary>the application's dispatcher (the body's thread) runs what the view model posted, until the condition holds</summary>
        protected static void Pump(Func<bool> done)
        {
            DispatcherFrame frame = new DispatcherFrame();
            DateTime end = DateTime.Now.AddSeconds(20);
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            Action check = null;
            check = () =>
            {
                if (done() || DateTime.Now > end)
                {
                    frame.Continue = false;
                    return;
                }
                Thread.Sleep(20);
                dispatcher.BeginInvoke(DispatcherPriority.Background, check);
            };
            dispatcher.BeginInvoke(DispatcherPriority.Background, check);
            Dispatcher.PushFrame(frame);
        }
    }
}

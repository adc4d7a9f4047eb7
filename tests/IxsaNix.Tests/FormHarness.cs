/*
 * Lets tests run Form1 inside the test process the way the program does. It points XDG_DATA_HOME
 * at a temporary tree so settings go to throwaway folders, and frees Program's single-instance
 * mutex around each form. Private handlers and controls are reached by reflection. Modal dialogs
 * are answered by a WinForms timer armed before the handler call. Any exception the timer hits is
 * kept in mAnswerError and rethrown by Call when the handler returns, so a failed answer fails the
 * test instead of being lost on the message loop.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace IxsaNix.Tests
{
    /// <summary>
    /// テストで Form1 をプログラムと同じように開き、ハンドラを実行するための補助
    /// </summary>
    internal static class FormHarness
    {
        /// <summary>テスト用の設定フォルダの親（XDG_DATA_HOME）</summary>
        public static readonly string DataHome;

        /// <summary>
        /// Runs on first use of any member, so even a test that never calls NewConfigFolder gets
        /// XDG_DATA_HOME set to a fresh folder for this run.
        /// </summary>
        static FormHarness()
        {
            DataHome = Path.Combine(Path.GetTempPath(), "ixsanix-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
        }

        /// <summary>
        /// 新しい空の設定フォルダに切り替える（前のテストの設定を持ち込まない）
        /// </summary>
        public static void NewConfigFolder()
        {
            // Each call makes a new subfolder directly under DataHome; DataHome itself stays the
            // same, so successive folders sit side by side.
            string dir = Path.Combine(DataHome, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
        }

        /// <summary>設定フォルダ（Program.GetConfigBasePath）</summary>
        public static string ConfigPath { get { return Program.GetConfigBasePath(); } }

        /// <summary>
        /// Form1 を作って表示する（Form1_Load まで走る）
        /// </summary>
        public static Form1 OpenForm1()
        {
            // Program keeps the mutex in a static field, so a form opened earlier in this process
            // may still hold it.
            ReleaseProgramMutex();
            Form1 f = new Form1();
            f.Show();
            // Pumping lets Load and other queued messages run before the test touches controls.
            Pump();
            return f;
        }

        /// <summary>
        /// 終了(X) と同じく閉じて設定を保存する
        /// </summary>
        public static void Exit(Form1 f)
        {
            // Uses the same handler as the Exit menu item, so settings are written the way the app
            // writes them.
            Call(f, "exitXToolStripMenuItem_Click", f, EventArgs.Empty);
            Pump();
            f.Dispose();
            // Freed after Dispose so the next OpenForm1 in this process can start.
            ReleaseProgramMutex();
        }

        /// <summary>
        /// Main の終了と同じく二重起動防止の Mutex を手放す（同じプロセスで次の Form1 を開けるように）
        /// </summary>
        public static void ReleaseProgramMutex()
        {
            // mMutex is read and cleared by reflection; a null value means there is nothing to
            // free.
            FieldInfo mi = typeof(Program).GetField("mMutex", BindingFlags.Static | BindingFlags.NonPublic);
            System.Threading.Mutex m = (System.Threading.Mutex)mi.GetValue(null);
            if (m != null)
            {
                // ReleaseMutex throws ApplicationException when the current thread does not own
                // the mutex; that case is ignored and the handle is still closed.
                try { m.ReleaseMutex(); } catch (ApplicationException) { }
                m.Close();
                mi.SetValue(null, null);
            }
        }

        /// <summary>
        /// 非公開のメソッド（イベントハンドラなど）を呼ぶ
        /// </summary>
        public static object Call(object target, string name, params object[] args)
        {
            // Finds public or private, instance or static methods by name; GetMethod throws
            // AmbiguousMatchException if the name is overloaded.
            MethodInfo m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            object r;
            try
            {
                r = m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                // Unwraps the reflection wrapper so that failed assertions and exceptions from the
                // handler surface with their own type.
                throw ex.InnerException;
            }
            // Checked after every call, since a dialog answered during the handler may have
            // failed.
            AssertAnswered();
            return r;
        }

        private static Exception mAnswerError;

        /// <summary>
        /// AnswerNext の操作で起きた例外を投げ直す
        /// </summary>
        public static void AssertAnswered()
        {
            // The field is cleared before throwing, so one failure is reported only once.
            Exception ex = mAnswerError;
            mAnswerError = null;
            if (ex != null)
            {
                throw new Exception("answering the dialog failed", ex);
            }
        }

        /// <summary>
        /// 非公開のフィールド（コントロールなど）を得る
        /// </summary>
        public static T Field<T>(object target, string name)
        {
            // Looks up instance fields only and casts the value to T.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// メッセージを処理する
        /// </summary>
        public static void Pump(int ms = 100)
        {
            // The loop runs at least once even when ms is 0, sleeping 10 ms between DoEvents
            // calls.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            } while (DateTime.Now < end);
        }

        /// <summary>
        /// 次に開くモーダルダイアログ T を、answer で操作してから result で閉じる（None なら answer が閉じる）
        /// </summary>
        public static void AnswerNext<T>(DialogResult result, Action<T> answer = null) where T : Form
        {
            // A WinForms timer ticks on the UI thread, so it still fires while the dialog's own
            // modal loop runs inside the handler; it polls every 50 ms.
            Timer t = new Timer();
            t.Interval = 50;
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    T d = f as T;
                    // Only a visible T counts, so a hidden form of the same type is skipped.
                    if (d != null && d.Visible)
                    {
                        // The timer stops at the first match, so one call to AnswerNext answers
                        // exactly one dialog.
                        t.Stop();
                        t.Dispose();
                        try
                        {
                            if (answer != null)
                            {
                                answer(d);
                            }
                            if (result != DialogResult.None)
                            {
                                // Setting DialogResult on a modal form closes it, and ShowDialog
                                // returns that value; with None, the answer action must close the
                                // dialog itself.
                                d.DialogResult = result;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error is kept for AssertAnswered, and the dialog is closed so
                            // the handler's ShowDialog returns instead of hanging.
                            mAnswerError = ex;
                            d.Close();
                        }
                        return;
                    }
                }
            };
            t.Start();
        }
    }
}

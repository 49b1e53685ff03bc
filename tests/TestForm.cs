using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MSO1800;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MSO1800.Tests
{
    /// <summary>
    /// Starts the real main window as the program does (constructor, then Load through Show)
    /// and reaches its private parts by name.
    /// </summary>
    public static class TestForm
    {
        /// <summary>
        /// Where the program keeps its default settings file: beside the running executable,
        /// which under the test runner is the test host.
        /// </summary>
        public static string ExeDir
        {
            get { return Path.GetDirectoryName(Application.ExecutablePath); }
        }

        public static string TempDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MSO1800_" + Guid.NewGuid().ToString("N"))).FullName;
        }

        public static frmDSO Start()
        {
            foreach (string f in Directory.GetFiles(ExeDir, "*.msd"))
            {
                File.Delete(f);
            }
            frmDSO form = new frmDSO();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static void Stop(frmDSO form)
        {
            form.Close();
            form.Dispose();
            foreach (string f in Directory.GetFiles(ExeDir, "*.msd"))
            {
                File.Delete(f);
            }
        }

        public static T Get<T>(object o, string name)
        {
            FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return (T)f.GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return m.Invoke(o, args);
        }

        /// <summary>
        /// One pass of the capture timer, as its Tick would run it.
        /// </summary>
        public static void Tick(frmDSO form)
        {
            Call(form, "timer1_Tick", form, EventArgs.Empty);
        }
    }
}

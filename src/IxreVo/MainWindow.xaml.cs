/*
 * Runs a one-shot silent update: after the window loads, a 100 ms timer fires once and
 * UpdateActions writes the MSI embedded in the assembly next to the executable, kills running
 * AlririoOLEDCare processes, and runs msiexec elevated with no UI. Progress is shown by animating
 * the bar toward 30, then to 100 on success or back to 0 on failure. The three UiSetting_ methods
 * decide which text blocks and buttons are visible. Retry reruns the whole sequence, while Finish
 * and Cancel end the process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace IxreVo
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        MainWindow g_mainWindow;

        public MainWindow()
        {
            InitializeComponent();
            // Merges a language dictionary into this window's resources; see
            // ResourceHelper.SetAppLanguage.
            Resource_Helper.ResourceHelper.SetAppLanguage(this);

            // Field initializers run before the constructor body, so the timer declared below
            // already exists here.
            if (dispatcherTimer_CheckingLoaded != null)
            {
                dispatcherTimer_CheckingLoaded.Tick += dispatcherTimer_CheckingLoaded_Tick;
                dispatcherTimer_CheckingLoaded.Interval = TimeSpan.FromMilliseconds(100);
            }

            UiSetting_Default();
        }

        // 定義： X.msi 生成後放置於執行檔的相同目錄底下，而此目錄為在 Alririo\OLED Care\ 資要夾程式才能被移除的這個位置
        string g_strEmbeddedResource = "IxreVo.Resources.AlririoOLEDCare.msi";
        string g_strTarget_Dir = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        string g_strTarget_Name = "AlririoOLEDCare.msi";
        /// <summary>
        /// Set inside UpdateActions just before the install and empty until then.
        /// </summary>
        string g_strTarget_Path = "";

        /// <summary>
        /// Started in Window_Loaded and stopped at its first tick, so each load triggers
        /// UpdateActions once, about 100 ms later.
        /// </summary>
        DispatcherTimer dispatcherTimer_CheckingLoaded = new DispatcherTimer();

        /// <summary>
        /// Kills every process named AlririoOLEDCare so the installer can replace its files; always
        /// returns true, whether zero or several were found, and skips one that cannot be killed.
        /// </summary>
        private bool StopAlririoOLEDCare_Exe()
        {
            Process[] processes_AlririoOLEDCare = Process.GetProcessesByName("AlririoOLEDCare");
            foreach (Process process in processes_AlririoOLEDCare)
            {
                try
                {
                    process.Kill();
                }
                catch (Win32Exception)
                {
                    // An elevated instance cannot be killed from here; the installer then meets it.
                }
                catch (InvalidOperationException)
                {
                    // It exited between the lookup and the kill.
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the named embedded resource to dir\name, replacing any existing file. Returns
        /// false when the assembly has no resource of that name; IOException or
        /// UnauthorizedAccessException from the delete or create reaches UpdateActions.
        /// </summary>
        private bool GetEmbeddedResourceToFile(string ResourceName, string strResource_SavingDir, string strResource_SavingName)
        {
            string strSavingTotalPath = strResource_SavingDir + @"\" + strResource_SavingName;

            if (File.Exists(strSavingTotalPath))
            {
                File.Delete(strSavingTotalPath);
            }

            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceName);

            if (stream == null)
            {
                return false;
            }
            else
            {
                // CreateNew needs the path to be clear, which the delete above provides.
                FileStream afstreamToMove = new FileStream(strSavingTotalPath, FileMode.CreateNew);

                try
                {
                    // Reads exactly Length bytes, so ReadByte never reaches the end and returns
                    // -1.
                    for (int i = 0; i < stream.Length; i++)
                    {
                        afstreamToMove.WriteByte((byte)stream.ReadByte());
                    }
                }
                finally
                {
                    // Closed even when a write fails, so a retry can delete the file.
                    stream.Close();
                    afstreamToMove.Close();
                }

                return true;
            }
        }

        /// <summary>
        /// Runs msiexec /i "path" /qn, a no-UI install, and waits for it to finish. It returns true
        /// only on exit code 0. A missing file, a declined elevation or any other exit code gives
        /// false. For example, C:\App\AlririoOLEDCare.msi becomes the arguments /i
        /// "C:\App\AlririoOLEDCare.msi" /qn.
        /// </summary>
        private bool SilentInstallation(string MsiPath)
        {
            if (!File.Exists(MsiPath))
            {
                return false;
            }

            string CMD = @"/i " + "\"" + MsiPath + "\"" + " /qn";

            Process cmd_run = new Process();
            cmd_run.StartInfo.FileName = @"msiexec.exe";
            // The runas verb requests elevation, which shows a UAC prompt when the user is not
            // already elevated.
            cmd_run.StartInfo.Verb = "runas"; 
            cmd_run.StartInfo.Arguments = CMD;
            cmd_run.StartInfo.CreateNoWindow = true;
            cmd_run.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            try
            {
                cmd_run.Start();
            }
            catch (Win32Exception)
            {
                // The user declined the elevation prompt, so msiexec never ran.
                return false;
            }
            cmd_run.WaitForExit();
            int exit_code = cmd_run.ExitCode;
            cmd_run.Close();
            if (exit_code != 0)
            {   
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts from the bar's current, possibly mid-animation, Value so it does not jump, and
        /// moves it to targetValue over dDuration seconds. A new animation on the same property
        /// replaces a running one. For example, a bar at 15 given 30 and 0.5 eases from 15 to 30 in
        /// half a second.
        /// </summary>
        private void AnimateProgressBarToImmediate(double targetValue, double dDuration = 0.5, Action onCompleted = null)
        {
            var anim = new DoubleAnimation
            {
                From = ProgreessBar_Status.Value,
                To = targetValue,
                Duration = TimeSpan.FromSeconds(dDuration),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseInOut } // 想要平滑就開；想要線性就拿掉
            };

            if (onCompleted != null)
            {
                // The success, failure and install steps are deferred through this callback until
                // the bar has finished moving.
                anim.Completed += (s, e) => onCompleted();
            }
            ProgreessBar_Status.BeginAnimation(ProgressBar.ValueProperty, anim);
        }

        void UiSetting_Default()
        {
            TextBlock_Updating.Visibility = Visibility.Visible;
            TextBlock_UpdateSuccessfully.Visibility = Visibility.Hidden;
            TextBlock_UpdateFailed.Visibility = Visibility.Hidden;
            Button_Retry.Visibility = Visibility.Hidden;
            Button_Finish.Visibility = Visibility.Hidden;
            Button_Cancel.Visibility = Visibility.Hidden;

            AnimateProgressBarToImmediate(0, 0.5);
        }

        void UiSetting_Success()
        {
            // Finish appears only after the 0.8 s rise to 100 completes.
            AnimateProgressBarToImmediate(100, 0.8, () =>
            {
                TextBlock_Updating.Visibility = Visibility.Hidden;
                TextBlock_UpdateSuccessfully.Visibility = Visibility.Visible;
                TextBlock_UpdateFailed.Visibility = Visibility.Hidden;
                Button_Retry.Visibility = Visibility.Hidden;
                Button_Finish.Visibility = Visibility.Visible;
                Button_Cancel.Visibility = Visibility.Hidden;
            });
        }

        void UiSetting_Fail()
        {
            AnimateProgressBarToImmediate(0, 0.5, () =>
            {
                TextBlock_Updating.Visibility = Visibility.Hidden;
                TextBlock_UpdateSuccessfully.Visibility = Visibility.Hidden;
                TextBlock_UpdateFailed.Visibility = Visibility.Visible;
                Button_Retry.Visibility = Visibility.Visible;
                Button_Finish.Visibility = Visibility.Hidden;
                Button_Cancel.Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// The MSI is written before AlririoOLEDCare is killed, and the install runs only in the
        /// completion callback of the animation to 30. It therefore starts about half a second
        /// after this method returns.
        /// </summary>
        void UpdateActions()
        {
            this.Dispatcher.Invoke(() =>
            {
                UiSetting_Default();
            });

            try
            {
                GetEmbeddedResourceToFile(g_strEmbeddedResource, g_strTarget_Dir, g_strTarget_Name);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // The folder is not writable or the previous file is locked, so this package is
                // not in place to install.
                UiSetting_Fail();
                return;
            }
            AnimateProgressBarToImmediate(15, 0.5);
            StopAlririoOLEDCare_Exe();
            AnimateProgressBarToImmediate(30, 0.5, () => 
            {
                // Built from the same folder and name that GetEmbeddedResourceToFile wrote to.
                g_strTarget_Path = g_strTarget_Dir + @"\" + g_strTarget_Name;

                if (SilentInstallation(g_strTarget_Path))
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        UiSetting_Success();
                    });
                    return;
                }

                this.Dispatcher.Invoke(() =>
                {
                    UiSetting_Fail();
                });
                return;
            });
        }

        private void dispatcherTimer_CheckingLoaded_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick runs UpdateActions only once.
            dispatcherTimer_CheckingLoaded.Stop();

            this.Dispatcher.Invoke(() =>
            {
                UpdateActions();
            });
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UiSetting_Default();
            dispatcherTimer_CheckingLoaded.Start();
        }

        private void Button_Retry_Click(object sender, RoutedEventArgs e)
        {
            UpdateActions();
        }

        private void Button_Finish_Click(object sender, RoutedEventArgs e)
        {
            // Environment.Exit ends the process immediately with code 0.
            Environment.Exit(0);
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Environment.Exit(0);
        }
    }
}

/*
 * Serves as a hidden launcher: the window starts minimized and out of the taskbar, sets the shared
 * Helper wait time and builds the UserDefined1 object on the UI thread. It then runs that object's
 * Execute on a BackgroundWorker, so the message loop keeps pumping while the work runs.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellebex.Maze
{
    public class StartForm : Form
    {
        private UserDefined1 _UserDefined1;
        private BackgroundWorker _BackgroundWorker;

        public StartForm()
        {
            WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;

            // ソフトウェアのWaitメソッドの待機時間を標準の20ミリ秒に初期化する。
            Helper.WaitMilliSecond = 20;

            if (_UserDefined1 != null)
            {
                _UserDefined1.Close();
            }

            // 迷路生成アルゴリズムはコンストラクタで生成するため、コンストラクタ完了後にExecuteする。
            _UserDefined1 = new UserDefined1();

            _BackgroundWorker = new BackgroundWorker();
            _BackgroundWorker.WorkerSupportsCancellation = true;

            // 途中でメッセンジャーメソッドを実装している場合はメッセンジャーメソッド共有メモリにレコードを追加した後にフォームをロードしたいため、少しウェイトを入れる。
            Helper.Wait(250);

            // The completed handler below shows errors from Execute.
            _BackgroundWorker.DoWork += new DoWorkEventHandler(this.BackgroundWorker_DoWork);
            _BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
            _BackgroundWorker.RunWorkerAsync();
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _UserDefined1.Execute();
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // Only the exception's Message is shown, with the form's Name as the caption; the
                // stack trace is not shown.
                MessageBox.Show(e.Error.Message, this.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Cancelled is true only if DoWork sets e.Cancel, and then nothing is shown; a
                // normal finish also does nothing here.
                if (e.Cancelled == true)
                {
                    return;
                }
            }
        }
    }
}

/*
 * Runs a fixed script of piece commands on a map loaded from an XML file, and logs each command in
 * a side window. The constructor loads the map and calls Initialize. Initialize builds up to five
 * named pieces, or a practice piece taken from a 1000-entry array that a CSV file can fill. It
 * hooks their property changes into Recorder, places them, and opens the viewer and the command
 * window. Execute then sets and moves Piece1 to Piece5 in order, logging each step through
 * ShowCommands, which also rewrites a text file with the whole log; the script stops at the first
 * step that reports a failure. Closing either window detaches the shared handler and closes both
 * windows through Close.
 */
#pragma warning disable 168, 219

using System.Linq;

namespace Vellebex.Maze
{
  /// <summary>
  /// Holds the map, the pieces and both windows for one run. Constructing it already shows the
  /// windows, and Execute is called afterwards. Execute uses Piece1 to Piece5 without null checks,
  /// so the map must provide start positions named Piece1 to Piece5 or the first access to a
  /// missing piece throws NullReferenceException.
  /// </summary>
  public class UserDefined1
  {
    /// <summary>
    /// Multi-line text box that holds the command log, newest entry first. Initialize sizes it and
    /// places it inside form_commands. ShowCommands both prepends to it and copies its whole text
    /// to the output file, so the box and the file hold the same text after each call.
    /// </summary>
    private System.Windows.Forms.TextBox listb = new System.Windows.Forms.TextBox();
    /// <summary>
    /// Handed unchanged to the Viewer constructor in Initialize; this class never opens the file
    /// itself.
    /// </summary>
    private string anim_file_name = "ENJOY.gif";

    //
    // コンストラクタ
    //
    public UserDefined1()
    {
      // The map path is relative, while ShowCommands, ReadCSV and WriteCSV build their paths from
      // the folder of the executing assembly.
      Map = new MapControl(@"Resource/Map/BASE_MAP.xml");
      // Layer is set before Initialize because the PropertyChanged handlers added there read
      // Map.Layer each time they fire and store that value in every Record they add.
      Map.Layer = 1;

      // Initialize needs Map already loaded: it asks Map for the start positions and hands Map to
      // every piece and to the Viewer.
      Initialize();
    }

    //
    // AskUser
    //
    private int AskUser(string question)
    {
      // An empty question is replaced by a default prompt. The two -1 arguments leave the box at
      // InputBox's default position, and the empty default response means the box opens with no
      // text.
      var result_value = Microsoft.VisualBasic.Interaction.InputBox(question.Equals("") ? "入力してください。" : question, "「入力」", "", -1, -1);
      int number; // Int型の入力値
      // Cancel makes InputBox return an empty string, which, like any text that is not a whole
      // number, fails TryParse. Trim removes surrounding spaces first, so " 12 " gives 12.
      if (!int.TryParse(result_value.Trim(), out number))
      {
        // -1 is also what a user who types -1 gets back, so a caller cannot tell that answer from
        // invalid or cancelled input.
        return -1;
      }
      return number;
    }

    //
    // コマンド表示
    //
    private void ShowCommands(string show_text, string show_command)
    {
      // The command window is changed only on its own thread while it is open.
      if (listb.InvokeRequired && listb.IsHandleCreated)
      {
        // Re-enters this method on the thread that owns listb with the same two arguments. Invoke
        // blocks until that call has finished, and the return keeps this call from changing the
        // box a second time.
        listb.Invoke(new System.Action<string, string>(ShowCommands), show_text, show_command);
        return;
      }
      // New entries go on top: a header line marked with ※, the command line and a blank line,
      // followed by the previous text. Example: on an empty box, ShowCommands("A","a") then
      // ShowCommands("B","b") leaves ※B, b, a blank line, ※A, a and a blank line.
      listb.Text = "※" + show_text + System.Environment.NewLine +
                             show_command + System.Environment.NewLine +
                             System.Environment.NewLine + listb.Text;
      // When this runs on the UI thread, which stays busy until Execute returns, Refresh repaints
      // the box now instead of waiting for the message loop, so each entry shows up as the script
      // runs.
      listb.Refresh();

      // The log file sits under Resource/LogicOutput beside the executing assembly. The folder is
      // not created here, so WriteAllLines throws DirectoryNotFoundException if it does not exist.
      string file_path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"/Resource/LogicOutput/output_logic.txt";
      if (System.IO.File.Exists(file_path))
      {
        System.IO.File.Delete(file_path);
      }
      // The whole box text is written as a single array element in code page 932 (Shift_JIS). The
      // file therefore matches the box, newest entry first, plus the line ending WriteAllLines
      // adds. GetEncoding(932) throws on a runtime that has no provider for that code page.
      System.IO.File.WriteAllLines(file_path, new[] { listb.Text }, System.Text.Encoding.GetEncoding(932));

    }

    //
    // Execute
    //
    public void Execute()
    {
      int commandCount = 0;
      // show_msg stays false in this method, so each MessageBox pause below is skipped. If it is
      // set to true, every command waits for the OK button before it is logged and run.
      bool show_msg = false;

      // START Piece1

      commandCount++;

      // BeginProgram is called once on Piece1, before any piece is set or moved. The script ends
      // with EndProgramNoRule on the same piece, or earlier through one of the exits below.
      Piece1.BeginProgram();

      if (show_msg)
      {
        // MessageBox.Show blocks until OK is pressed, so with show_msg true the script halts here
        // until the user confirms the next command.
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.Y = 1");
      // A SET is logged before it is applied, while each move or trace change is logged after it
      // has run. Keep that order when adding commands so the log reads the same way throughout.
      Piece3.Y = 1;
      // After a coordinate is assigned, Move(0, true) is called on the same piece. A result of 1
      // ends the whole script through EndProgramNotSuccess, and any other result continues. X and
      // Y are set one at a time, each with its own Move check.
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.X = 3");
      // After this line Piece3 has X = 3 and Y = 1 from the two SETs, and the Move check below
      // runs with both values in place.
      Piece3.X = 3;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }
      // Direction calls return an int. A result of 2 sets OutOfBounds on the piece and returns at
      // once, without any EndProgram call; any other result goes on to GetAutomatic. The argument
      // matches the count shown in the log, e.g. Left(2) is logged as Piece3.Left 2.
      if (2 == Piece3.Left(2))
      {
        Piece3.OutOfBounds = true;
        return;
      }
      // In this script GetAutomatic follows each direction call that did not return 2, and it is
      // not called after a SET.
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 左へ
      ShowCommands("左へ動きます。", "Piece3.Left 2");
      /* 左へ 2 */
      if (2 == Piece3.Down(2))
      {
        // Because a move is logged only after it returns, a move that returns 2 never reaches its
        // ShowCommands call, and the log ends with the last move that succeeded.
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 下へ
      ShowCommands("下へ動きます。", "Piece3.Down 2");

      /* 下へ 2 */
      Piece3.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece3.TRACE あり");

      /* TRACEあり */
      if (2 == Piece3.Right())
      {
        // The no-argument form is logged as "Piece3.Right " with a trailing space where the count
        // would be.
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 右へ
      ShowCommands("右へ動きます。", "Piece3.Right ");

      /* 右へ */
      if (2 == Piece3.Left())
      {
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 左へ
      ShowCommands("左へ動きます。", "Piece3.Left ");

      /* 左へ */
      if (2 == Piece3.Down(2))
      {
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 下へ
      ShowCommands("下へ動きます。", "Piece3.Down 2");
      /* 下へ 2 */
      if (2 == Piece3.Right(2))
      {
        // Right(2) closes Piece3's traced moves: Right, Left, Down 2 and Right 2 after Trace was
        // switched on.
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 右へ
      ShowCommands("右へ動きます。", "Piece3.Right 2");

      /* 右へ 2 */
      Piece3.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : TRACE無し
      ShowCommands("トレースが変わります。", "Piece3.TRACE 無し");

      /* TRACE無し */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.X = 0");
      // X goes to 0 first and Y to 5 next. The Move check after the X assignment therefore runs
      // while Y still holds the value left by the preceding moves.
      Piece3.X = 0;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.Y = 5");
      Piece3.Y = 5;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.Y = 5");
      // Piece5 is placed with Y first and X second, the reverse of Piece3's order; each assignment
      // still gets its own Move check.
      Piece5.Y = 5;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.X = 3");
      Piece5.X = 3;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }
      // Trace is turned on straight after the SETs here, so Piece5's first move, from X = 3 and Y
      // = 5, is already made with Trace true.
      Piece5.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece5.TRACE あり");

      /* TRACEあり */
      if (2 == Piece5.Left(2))
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 左へ
      ShowCommands("左へ動きます。", "Piece5.Left 2");

      /* 左へ 2 */
      if (2 == Piece5.Up(2))
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 上へ
      ShowCommands("上へ動きます。", "Piece5.Up 2");


      /* 上へ 2 */
      if (2 == Piece5.Right())
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 右へ
      ShowCommands("右へ動きます。", "Piece5.Right ");

      /* 右へ */
      if (2 == Piece5.Left())
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 左へ
      ShowCommands("左へ動きます。", "Piece5.Left ");

      /* 左へ */
      if (2 == Piece5.Up(2))
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 上へ
      ShowCommands("上へ動きます。", "Piece5.Up 2");

      /* 上へ 2 */
      if (2 == Piece5.Right(2))
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 右へ
      ShowCommands("右へ動きます。", "Piece5.Right 2");

      /* 右へ 2 */
      Piece5.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece5.TRACE 無し");

      /* TRACEなし */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.X = 0");
      // Each piece's group ends with X set to 0 and then a row, so every piece leaves its group
      // with X = 0 before the next piece starts. Piece5 ends this one at Y = 9.
      Piece5.X = 0;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.Y = 9");
      Piece5.Y = 9;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.X = 5");
      // Piece2's group includes SETs in the middle of its traced part. After Up(4) it jumps to Y =
      // 2 and X = 6, then X = 8 and Y = 1, then Y = 4, with Trace still true across these SETs.
      Piece2.X = 5;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.Y = 5");
      Piece2.Y = 5;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }
      // Trace is switched on right after Piece2 reaches X = 5, Y = 5, and before Up(4).
      Piece2.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece2.TRACE あり");

      /* TRACEあり */
      if (2 == Piece2.Up(4))
      {
        Piece2.OutOfBounds = true;
        return;
      }
      Piece2.GetAutomatic();
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : 上へ
      ShowCommands("上へ動きます。", "Piece2.Up 4");

      /* 上へ 4 */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.Y = 2");
      // This SET runs while Piece2.Trace is still true, and it goes through the same Move(0, true)
      // check as a SET made with Trace off.
      Piece2.Y = 2;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.X = 6");
      Piece2.X = 6;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }
      // Down() follows the SET check directly. The "SET Piece2.X = 6" line is already in the log,
      // and "Piece2.Down " is added once the move succeeds.
      if (2 == Piece2.Down())
      {
        Piece2.OutOfBounds = true;
        return;
      }
      Piece2.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : 下へ
      ShowCommands("下へ動きます。", "Piece2.Down ");

      /* 下へ */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.X = 8");
      Piece2.X = 8;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.Y = 1");
      Piece2.Y = 1;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }
      // Down(4) runs from X = 8, Y = 1, reached by the two SETs just above.
      if (2 == Piece2.Down(4))
      {
        Piece2.OutOfBounds = true;
        return;
      }
      Piece2.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : 下へ
      ShowCommands("下へ動きます。", "Piece2.Down 4");

      /* 下へ 4 */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.Y = 4");
      Piece2.Y = 4;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }
      if (2 == Piece2.Left())
      {
        Piece2.OutOfBounds = true;
        return;
      }
      Piece2.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : 左へ
      ShowCommands("左へ動きます。", "Piece2.Left ");

      /* 左へ */
      Piece2.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece2.TRACE 無し");

      /* TRACEなし */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.X = 0");
      Piece2.X = 0;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.Y = 3");
      Piece2.Y = 3;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.Y = 5");
      // Piece4 is placed with Y = 5 first and X = 5 second before Trace is turned on.
      Piece4.Y = 5;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.X = 5");
      Piece4.X = 5;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }
      Piece4.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece4.TRACE あり");

      /* TRACEあり */
      if (2 == Piece4.Up(3))
      {
        // Piece4's traced moves begin with Up 3, Right, Left and Up. Only X is changed by the SET
        // that follows them.
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 上へ
      ShowCommands("上へ動きます。", "Piece4.Up 3");

      /* 上へ 3 */
      if (2 == Piece4.Right())
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 右へ
      ShowCommands("右へ動きます。", "Piece4.Right ");

      /* 右へ */
      if (2 == Piece4.Left())
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 左へ
      ShowCommands("左へ動きます。", "Piece4.Left ");

      /* 左へ */
      if (2 == Piece4.Up())
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 上へ
      ShowCommands("上へ動きます。", "Piece4.Up ");

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.X = 8");
      // Only X changes here, to 8. Y stays wherever the moves above left it, and Down(2) then runs
      // without a second SET.
      Piece4.X = 8;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }

      // The Down(2) call follows the SET check directly, with no log line between them, so the SET
      // entry comes first and "Piece4.Down 2" is added after the move succeeds.
      if (2 == Piece4.Down(2))
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 下へ
      ShowCommands("下へ動きます。", "Piece4.Down 2");

      /* 下へ 2 */
      if (2 == Piece4.Left())
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 左へ
      ShowCommands("左へ動きます。", "Piece4.Left ");

      /* 左へ */
      if (2 == Piece4.Down())
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 下へ
      ShowCommands("下へ動きます。", "Piece4.Down ");

      /* 下へ */
      if (2 == Piece4.Right())
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 右へ
      ShowCommands("右へ動きます。", "Piece4.Right ");

      /* 右へ */
      if (2 == Piece4.Down())
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 下へ
      ShowCommands("下へ動きます。", "Piece4.Down ");

      /* 下へ */
      Piece4.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece4.TRACE 無し");
      /* TRACEなし */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.X = 0");
      Piece4.X = 0;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.Y = 7");
      Piece4.Y = 7;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.Y = 10");
      // From this point each piece's second group switches Trace on between its two SETs. Here Y =
      // 10 is set, then Trace, then X = 1, so the X SET runs with Trace true. Piece1, Piece4,
      // Piece3, Piece5 and Piece1 again follow the same SET, trace, SET pattern.
      Piece3.Y = 10;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }
      Piece3.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece3.TRACE あり");

      /* TRACEあり */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.X = 1");
      Piece3.X = 1;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }
      // Piece3's traced moves from X = 1, Y = 10 are Down, Right 2 and Up 4.
      if (2 == Piece3.Down())
      {
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 下へ
      ShowCommands("下へ動きます。", "Piece3.Down ");

      /* 下へ */
      if (2 == Piece3.Right(2))
      {
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 右へ
      ShowCommands("右へ動きます。", "Piece3.Right 2");

      /* 右へ 2 */
      if (2 == Piece3.Up(4))
      {
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 上へ
      ShowCommands("上へ動きます。", "Piece3.Up 4");

      /* 上へ 4 */
      Piece3.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece3.TRACE 無し");

      /* TRACEなし */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.X = 0");
      Piece3.X = 0;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.Y = 5");
      Piece3.Y = 5;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.X = 1");
      // Piece1 starts from the same place as Piece3's previous group, X = 1 and Y = 10, with the
      // SETs in the opposite order, and then repeats the same moves: Down, Right 2 and Up 4.
      Piece1.X = 1;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }
      Piece1.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece1.TRACE あり");

      /* TRACEあり */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.Y = 10");
      Piece1.Y = 10;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }
      // The single-step Down() mirrors Piece3's first move in its matching group.
      if (2 == Piece1.Down())
      {
        Piece1.OutOfBounds = true;
        return;
      }
      Piece1.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : 下へ
      ShowCommands("下へ動きます。", "Piece1.Down ");

      /* 下へ */
      if (2 == Piece1.Right(2))
      {
        Piece1.OutOfBounds = true;
        return;
      }
      Piece1.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : 右へ
      ShowCommands("右へ動きます。", "Piece1.Right 2");

      /* 右へ 2 */
      if (2 == Piece1.Up(4))
      {
        Piece1.OutOfBounds = true;
        return;
      }
      Piece1.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : 上へ
      ShowCommands("上へ動きます。", "Piece1.Up 4");

      /* 上へ 4 */
      Piece1.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece1.TRACE 無し");

      /* TRACEなし */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.X = 0");
      Piece1.X = 0;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.Y = 1");
      Piece1.Y = 1;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.X = 5");
      // Piece4 and, later, Piece3 both start their next groups from X = 5 and Y = 7. Piece4 moves
      // Down 4, Right 2, Up 4 and Left 2, while Piece3 moves Right 2, Down 4, Left 2 and Up 4.
      Piece4.X = 5;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }
      Piece4.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece4.TRACE あり");

      /* TRACEあり */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.Y = 7");
      Piece4.Y = 7;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }
      // Down(4) is the first move after the Y = 7 SET.
      if (2 == Piece4.Down(4))
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 下へ
      ShowCommands("下へ動きます。", "Piece4.Down 4");

      /* 下へ 4 */
      if (2 == Piece4.Right(2))
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 右へ
      ShowCommands("右へ動きます。", "Piece4.Right 2");

      /* 右へ 2 */
      if (2 == Piece4.Up(4))
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 上へ
      ShowCommands("上へ動きます。", "Piece4.Up 4");

      /* 上へ 4 */
      if (2 == Piece4.Left(2))
      {
        Piece4.OutOfBounds = true;
        return;
      }
      Piece4.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : 左へ
      ShowCommands("左へ動きます。", "Piece4.Left 2");

      /* 左へ 2 */
      Piece4.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece4.TRACE 無し");

      /* TRACEなし */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.X = 0");
      Piece4.X = 0;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.Y = 7");
      // The second Y = 7 SET for Piece4 repeats the value it was given before its traced moves.
      // Like any SET, it still runs a Move check that can end the script.
      Piece4.Y = 7;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.X = 5");
      // Piece3 is set to X = 5 before Trace is switched on, so only the Y = 7 SET below runs with
      // Trace true.
      Piece3.X = 5;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }
      Piece3.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece3.TRACE あり");

      /* TRACEあり */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.Y = 7");
      Piece3.Y = 7;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }
      // Right(2) comes first in this group, whereas Piece4's group from the same start began with
      // Down(4).
      if (2 == Piece3.Right(2))
      {
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 右へ
      ShowCommands("右へ動きます。", "Piece3.Right 2");

      /* 右へ 2 */
      if (2 == Piece3.Down(4))
      {
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 下へ
      ShowCommands("下へ動きます。", "Piece3.Down 4");

      /* 下へ 4 */
      if (2 == Piece3.Left(2))
      {
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 左へ
      ShowCommands("左へ動きます。", "Piece3.Left 2");

      /* 左へ 2 */
      if (2 == Piece3.Up(4))
      {
        Piece3.OutOfBounds = true;
        return;
      }
      Piece3.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : 上へ
      ShowCommands("上へ動きます。", "Piece3.Up 4");

      /* 上へ 4 */
      Piece3.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece3.TRACE 無し");

      /* TRACEなし */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.X = 0");
      Piece3.X = 0;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.Y = 5");
      Piece3.Y = 5;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.Y = 7");
      // Piece5 and, later, Piece1 both start from X = 9 and Y = 7 and make the same moves: Down 2,
      // Right, Down 2, Up 2, Right and Up 2.
      Piece5.Y = 7;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }
      Piece5.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece5.TRACE あり");

      /* TRACEあり */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.X = 9");
      Piece5.X = 9;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }
      // Down(2) runs with Trace already set by the line between the two SETs.
      if (2 == Piece5.Down(2))
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 下へ
      ShowCommands("下へ動きます。", "Piece5.Down 2");

      /* 下へ 2 */
      if (2 == Piece5.Right())
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 右へ
      ShowCommands("右へ動きます。", "Piece5.Right ");

      /* 右へ */
      if (2 == Piece5.Down(2))
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 下へ
      ShowCommands("下へ動きます。", "Piece5.Down 2");

      /* 下へ 2 */
      if (2 == Piece5.Up(2))
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 上へ
      ShowCommands("上へ動きます。", "Piece5.Up 2");

      /* 上へ 2 */
      if (2 == Piece5.Right())
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 右へ
      ShowCommands("右へ動きます。", "Piece5.Right ");

      /* 右へ */
      if (2 == Piece5.Up(2))
      {
        Piece5.OutOfBounds = true;
        return;
      }
      Piece5.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : 上へ
      ShowCommands("上へ動きます。", "Piece5.Up 2");

      /* 上へ 2 */
      Piece5.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece5.TRACE 無し");

      /* TRACEなし */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.X = 0");
      Piece5.X = 0;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.Y = 9");
      Piece5.Y = 9;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.X = 9");
      // Piece1 sets X before Y here, while Piece5 set Y before X for the same start position.
      Piece1.X = 9;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }
      Piece1.Trace = true;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : TRACEあり
      ShowCommands("トレースが変わります。", "Piece1.TRACE あり");

      /* TRACEあり */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.Y = 7");
      Piece1.Y = 7;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }
      // From here Piece1's moves are the same as Piece5's moves in its last group.
      if (2 == Piece1.Down(2))
      {
        Piece1.OutOfBounds = true;
        return;
      }
      Piece1.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : 下へ
      ShowCommands("下へ動きます。", "Piece1.Down 2");

      /* 下へ 2 */
      if (2 == Piece1.Right())
      {
        Piece1.OutOfBounds = true;
        return;
      }
      Piece1.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : 右へ
      ShowCommands("右へ動きます。", "Piece1.Right ");

      /* 右へ */
      if (2 == Piece1.Down(2))
      {
        Piece1.OutOfBounds = true;
        return;
      }
      Piece1.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : 下へ
      ShowCommands("下へ動きます。", "Piece1.Down 2");

      /* 下へ 2 */
      if (2 == Piece1.Up(2))
      {
        Piece1.OutOfBounds = true;
        return;
      }
      Piece1.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : 上へ
      ShowCommands("上へ動きます。", "Piece1.Up 2");

      /* 上へ 2 */
      if (2 == Piece1.Right())
      {
        Piece1.OutOfBounds = true;
        return;
      }
      Piece1.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : 右へ
      ShowCommands("右へ動きます。", "Piece1.Right ");

      /* 右へ */
      if (2 == Piece1.Up(2))
      {
        Piece1.OutOfBounds = true;
        return;
      }
      Piece1.GetAutomatic();

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : 上へ
      ShowCommands("上へ動きます。", "Piece1.Up 2");

      /* 上へ 2 */
      Piece1.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece1.TRACE 無し");

      /* TRACEなし */
      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.X = 0");
      Piece1.X = 0;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.Y = 1");
      Piece1.Y = 1;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }
      // With these four lines and Piece1's earlier reset, all five pieces have Trace false before
      // the closing SETs.
      Piece2.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece2.TRACE 無し");

      /* TRACEなし */
      Piece3.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece3.TRACE 無し");

      /* TRACEなし */
      Piece4.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece4.TRACE 無し");

      /* TRACEなし */
      Piece5.Trace = false;

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : TRACEなし
      ShowCommands("トレースが変わります。", "Piece5.TRACE 無し");

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.Y = 6");
      // The closing SETs give every piece X = 12, with Y = 6, 7, 8, 9 and 11 for Piece1 to Piece5.
      // Y is set before X for each piece, and each assignment has its own Move check that can
      // still end the script.
      Piece1.Y = 6;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece1 : SET
      ShowCommands("ＳＥＴします。", "SET Piece1.X = 12");
      Piece1.X = 12;
      if (Piece1.Move(0, true) == 1)
      {
        Piece1.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.Y = 7");
      Piece2.Y = 7;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece2 : SET
      ShowCommands("ＳＥＴします。", "SET Piece2.X = 12");
      Piece2.X = 12;
      if (Piece2.Move(0, true) == 1)
      {
        Piece2.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.Y = 8");
      Piece3.Y = 8;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece3 : SET
      ShowCommands("ＳＥＴします。", "SET Piece3.X = 12");
      Piece3.X = 12;
      if (Piece3.Move(0, true) == 1)
      {
        Piece3.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.Y = 9");
      Piece4.Y = 9;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece4 : SET
      ShowCommands("ＳＥＴします。", "SET Piece4.X = 12");
      Piece4.X = 12;
      if (Piece4.Move(0, true) == 1)
      {
        Piece4.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.Y = 11");
      Piece5.Y = 11;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }

      if (show_msg)
      {
        System.Windows.Forms.MessageBox.Show("ボタンを押すと、次のコマンドを実行します。", "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
      }
      // Piece5 : SET
      ShowCommands("ＳＥＴします。", "SET Piece5.X = 12");
      Piece5.X = 12;
      if (Piece5.Move(0, true) == 1)
      {
        Piece5.EndProgramNotSuccess();
        return;
      }
      // Reached only when no SET returned 1 and no direction call returned 2. It is called on
      // Piece1, the same piece BeginProgram was called on.
      Piece1.EndProgramNoRule();
    }


    //
    // クローズ処理
    //
    public void Close()
    {
      // Runs from form_commands_FormClosed after that handler has detached from both windows. It
      // closes and disposes the command window first, then closes the viewer.
      if (form_commands != null)
      {
        form_commands.Close();
      }
      form_commands.Dispose();
      // The viewer is closed last, after the command window has been handled.
      _Viewer.Close();
    }

    //
    // 初期化
    //
    private void Initialize()
    {
      // Ends as -1 when the map yields no start positions, 0 for normal mode or 1 for practice
      // mode. The value set by the last start position wins: positions Piece1 then Piece999 leave
      // 1, and the placement loop then places only the practice piece.
      int GameMode = -1;
      // The recorder is cleared and set to Ignore while pieces are built and their attributes
      // copied. Ignore is cleared only after every handler exists, just before the start
      // coordinates are assigned.
      Recorder.Clear();
      Recorder.Ignore = true;

      // ピース・データ配列（ロジックから使用するデータ領域＝９９９個）※番号は１から始める
      Piece = new Character[1001];
      // Fills indices 1 to 1000; index 0 stays null, so code that indexes this array must use
      // numbers from 1. Every entry starts at X = 0 and Y = 1 with Sound 'J', which is also
      // ReadCSV's fallback sound.
      for (var i = 1; i < 1001; i++)
      {
        Piece[i] = new Character();
        // Array names use an underscore, "Piece_999", unlike the map's start name "Piece999". The
        // practice item is later found by the underscored name.
        Piece[i].Name = "Piece_" + i.ToString();
        Piece[i].Map = Map;
        Piece[i].X = 0;
        Piece[i].Y = 1;
        Piece[i].Sound = 'J';
      }

      // ピースのリスト作成
      Items = new System.Collections.Generic.List<Character>();
      // Map.ItemsByStartPosition is enumerated twice, once here to create items and once below to
      // place them, so both passes need to see the same positions.
      foreach (var startPosition in Map.ItemsByStartPosition())
      {
        // 対象を追加
        Character newItem = null;
        // Any name other than Piece999 selects normal mode. The switch handles Piece1 to Piece5
        // only; any other name leaves newItem null, and the first assignment after the switch then
        // throws NullReferenceException.
        if (!startPosition.Name.Equals("Piece999"))
        {
          GameMode = 0; // 通常モード

          switch (startPosition.Name)
          {
            case "Piece1":
              // A start position repeated under the same name replaces the field with a new
              // Character, but both objects are added to Items, and the placement loop's Single
              // call then throws.
              Piece1 = new Character();
              Piece1.Name = "Piece1";
              newItem = Piece1;
              break;
            case "Piece2":
              Piece2 = new Character();
              Piece2.Name = "Piece2";
              newItem = Piece2;
              break;
            case "Piece3":
              Piece3 = new Character();
              Piece3.Name = "Piece3";
              newItem = Piece3;
              break;
            case "Piece4":
              Piece4 = new Character();
              Piece4.Name = "Piece4";
              newItem = Piece4;
              break;
            case "Piece5":
              Piece5 = new Character();
              Piece5.Name = "Piece5";
              newItem = Piece5;
              break;
          }
          // Direction starts as Right in both branches; every other attribute comes from the start
          // position, while X and Y are left to the placement loop.
          newItem.Map = Map;
          newItem.Direction = DirectionOptions.Right;
          newItem.Color = startPosition.Color;
          newItem.Shape = startPosition.Shape;
          newItem.Size = startPosition.Size;
          newItem.Weight = startPosition.Weight;
          newItem.Sound = startPosition.Sound;
          newItem.Dummy1 = startPosition.Dummy1;
          newItem.Dummy2 = startPosition.Dummy2;
          newItem.Trace = startPosition.Trace;
          newItem.Pocket1 = startPosition.Pocket1;
          newItem.Pocket2 = startPosition.Pocket2;
          newItem.Pocket3 = startPosition.Pocket3;
          newItem.Pocket4 = startPosition.Pocket4;
          // newItem is declared inside the loop body, so the handler attached next captures this
          // iteration's piece rather than the last one created.
          newItem.Pocket5 = startPosition.Pocket5;

          // イベントを登録
          newItem.PropertyChanged += (sender, e) => Recorder.Add(new Record(Map.Layer, newItem, e.PropertyName));

          // リストに登録
          Items.Add(newItem);
        }
        else
        {
          // Practice mode reuses the array's entry 999 instead of creating a new object, so it
          // keeps the name Piece_999. ReadCSV accepts only numbers 1 to 998, so the file never
          // changes this entry.
          GameMode = 1; // 練習モード

          Piece[999].Map = Map;
          Piece[999].Direction = DirectionOptions.Right;
          Piece[999].Color = startPosition.Color;
          Piece[999].Shape = startPosition.Shape;
          Piece[999].Size = startPosition.Size;
          Piece[999].Weight = startPosition.Weight;
          Piece[999].Sound = startPosition.Sound;
          Piece[999].Dummy1 = startPosition.Dummy1;
          Piece[999].Dummy2 = startPosition.Dummy2;
          Piece[999].Trace = startPosition.Trace;
          Piece[999].Pocket1 = startPosition.Pocket1;
          Piece[999].Pocket2 = startPosition.Pocket2;
          Piece[999].Pocket3 = startPosition.Pocket3;
          Piece[999].Pocket4 = startPosition.Pocket4;
          // The handler below reads Piece[999] when it fires, not when it is attached. If that
          // slot is replaced later, as Data_Del does, events from the old object are recorded
          // under the new object.
          Piece[999].Pocket5 = startPosition.Pocket5;

          // イベントを登録
          Piece[999].PropertyChanged += (sender, e) => Recorder.Add(new Record(Map.Layer, Piece[999], e.PropertyName));

          // リストに登録
          Items.Add(Piece[999]);
        }
      }
      // From here on, any PropertyChanged raised by the pieces reaches Recorder.Add with Ignore
      // off, starting with the start coordinates assigned below.
      Recorder.Ignore = false;

      // 初期位置を設定
      foreach (var startPosition in Map.ItemsByStartPosition())
      {
        // 通常モード
        if (GameMode == 0)
        {
          // Single throws if no item, or more than one, has this name. In normal mode even a
          // Piece999 position is looked up by that name, and no item has it, because the practice
          // item is named Piece_999.
          var item = Items.Where(i => i.Name == startPosition.Name).Single();
          item.X = startPosition.X;
          item.Y = startPosition.Y;
          // continue skips the practice-mode check, so in normal mode every start position's piece
          // gets the map's X and Y.
          continue;
        }

        // 練習モード
        if (startPosition.Name.Equals("Piece999"))
        {
          // In practice mode only the Piece999 position is used. Any Piece1 to Piece5 items
          // created above are not given the map's coordinates.
          var item = Items.Where(i => i.Name == "Piece_999").Single();
          item.X = startPosition.X;
          item.Y = startPosition.Y;
        }
      }

      // 練習モードのとき、CSVファイルをチェックしてデータを取り込む
      if (GameMode == 1)
      {
        // ReadCSV runs after placement and changes only array entries 1 to 998. None of those
        // entries is in Items, and none has a PropertyChanged handler from this class.
        ReadCSV();
      }

      // 表示
      if (_Viewer == null)
      {
        // The Viewer gets the same Items list and the final GameMode, so it works with whichever
        // pieces were set up above.
        _Viewer = new Viewer(Map, Items, GameMode, anim_file_name);
        form_commands = new System.Windows.Forms.Form();
        form_commands.Text = "ピタゴラロジック「コマンド」";
        form_commands.Name = form_commands.Text;
        // The command window is 300 pixels wide and as tall as the viewer. Manual start position
        // makes the Location set below take effect.
        form_commands.Width = 300;
        form_commands.Height = _Viewer.Height;
        form_commands.WindowState = System.Windows.Forms.FormWindowState.Normal;
        form_commands.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        // Places the command window flush against the viewer's right edge: a viewer at (100, 50)
        // that is 800 wide puts it at (900, 50).
        form_commands.Location = new System.Drawing.Point(_Viewer.Location.X + _Viewer.Width, _Viewer.Location.Y);
        form_commands.Refresh();

        listb.BackColor = System.Drawing.Color.Black;
        listb.ForeColor = System.Drawing.Color.White;
        listb.Font = new System.Drawing.Font("Meiryo UI", 12, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
        // The box is sized from the outer form size minus 15 in each direction. It is not docked
        // or anchored, so it keeps this size when the window is resized.
        listb.Width = form_commands.Width - 15;
        listb.Height = form_commands.Height - 15;
        // Multiline lets the Height take effect and makes the NewLine breaks from ShowCommands
        // show as separate lines; the vertical scroll bar reaches older entries further down.
        listb.Multiline = true;
        listb.Location = new System.Drawing.Point(0, 0);
        listb.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;

        form_commands.Controls.Add(listb);
        listb.BringToFront();
      }
      // These subscriptions and the two Show calls run even if _Viewer already existed. Both
      // windows share form_commands_FormClosed, so closing either one ends both.
      form_commands.FormClosed += new System.Windows.Forms.FormClosedEventHandler(form_commands_FormClosed);
      _Viewer.FormClosed += new System.Windows.Forms.FormClosedEventHandler(form_commands_FormClosed);
      // Show is modeless and returns at once, so the constructor finishes with both windows open
      // and Execute can be called afterwards.
      form_commands.Show();
      _Viewer.Show();
    }

    // フォームがクローズされた時
    void form_commands_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
    {
      // Both handlers go first, so the windows that Close closes don't call it again.
      form_commands.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(form_commands_FormClosed);
      // A new delegate removes the existing one because delegates compare equal when they wrap the
      // same method on the same instance.
      _Viewer.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(form_commands_FormClosed);
      // By the time this runs, the window the user closed has already closed; Close handles the
      // command window and then the viewer.
      Close();
    }


    //
    // データ取込み
    //
    void Layer2_Succeed(object sender, SucceedEventArgs e)
    {
      // Finds the item in Items with the event item's name and copies every attribute except X, Y
      // and Direction onto it. Single throws if no item or several items have that name. Example:
      // an event item named Piece2 with Pocket1 = 5 sets Piece2.Pocket1 to 5.
      var item = Items.Where(i => i.Name == e.Item.Name).Single();
      item.Color = e.Item.Color;
      item.Shape = e.Item.Shape;
      item.Size = e.Item.Size;
      item.Weight = e.Item.Weight;
      item.Sound = e.Item.Sound;
      item.Dummy1 = e.Item.Dummy1;
      item.Dummy2 = e.Item.Dummy2;
      item.Trace = e.Item.Trace;
      item.Pocket1 = e.Item.Pocket1;
      item.Pocket2 = e.Item.Pocket2;
      item.Pocket3 = e.Item.Pocket3;
      item.Pocket4 = e.Item.Pocket4;
      item.Pocket5 = e.Item.Pocket5;
    }

    //
    // データセット
    //
    private void Data_Set(int piece_index, int pocket_index, int set_value)
    {
      // pocket_index picks one of five pockets, and values outside 1 to 5 change nothing.
      // piece_index indexes the 1001-entry array: 0 reaches the null entry and throws
      // NullReferenceException, and values above 1000 throw IndexOutOfRangeException. Example:
      // Data_Set(7, 3, 42) sets Piece[7].Pocket3 to 42.
      if (pocket_index == 1)
      {
        Piece[piece_index].Pocket1 = set_value;
        return;
      }

      if (pocket_index == 2)
      {
        Piece[piece_index].Pocket2 = set_value;
        return;
      }

      if (pocket_index == 3)
      {
        Piece[piece_index].Pocket3 = set_value;
        return;
      }

      if (pocket_index == 4)
      {
        Piece[piece_index].Pocket4 = set_value;
        return;
      }

      if (pocket_index == 5)
      {
        Piece[piece_index].Pocket5 = set_value;
        return;
      }
    }

    // データ初期化
    private void Data_Del(int piece_index)
    {
      // The new Character has only its name. Map, X, Y, Sound and any attributes copied or read in
      // earlier are not carried over, and a handler attached to the old object stays on that
      // object.
      Piece[piece_index] = new Character();
      Piece[piece_index].Name = "Piece_" + piece_index.ToString();
    }

    // データ表示
    private void Data_Show(int piece_index, int pocket_index, string message, int game_type)
    {
      // Mode 0 reads the named fields Piece1 to Piece5. Any other game_type, including -1, falls
      // through to the array branch further down.
      if (game_type == 0)
      {
        // 通常モード
        var show_value = "ピース" + piece_index.ToString() + "のポケット" + pocket_index.ToString() + "＝";
        // A non-empty message replaces the whole prefix, and the pocket value is still appended.
        // Example: Data_Show(2, 1, "", 0) shows ピース2のポケット1＝ followed by Piece2.Pocket1, while the
        // message "Total: " shows Total: followed by that value.
        if (!message.Equals(""))
        {
          show_value = message;
        }
        // Only pockets 1 and 2 are read in this mode. For pockets 3 to 5, or a piece number
        // outside 1 to 5, the box shows the text with no value, and a piece the map did not
        // provide is null and throws.
        if (pocket_index == 1)
        {
          if (piece_index == 1)
          {
            show_value += Piece1.Pocket1;
          }
          else if (piece_index == 2)
          {
            show_value += Piece2.Pocket1;
          }
          else if (piece_index == 3)
          {
            show_value += Piece3.Pocket1;
          }
          else if (piece_index == 4)
          {
            show_value += Piece4.Pocket1;
          }
          else if (piece_index == 5)
          {
            show_value += Piece5.Pocket1;
          }
        }
        else if (pocket_index == 2)
        {
          if (piece_index == 1)
          {
            show_value += Piece1.Pocket2;
          }
          else if (piece_index == 2)
          {
            show_value += Piece2.Pocket2;
          }
          else if (piece_index == 3)
          {
            show_value += Piece3.Pocket2;
          }
          else if (piece_index == 4)
          {
            show_value += Piece4.Pocket2;
          }
          else if (piece_index == 5)
          {
            show_value += Piece5.Pocket2;
          }
        }
        // The message box blocks until OK is pressed; the return keeps the practice-mode box from
        // also showing.
        System.Windows.Forms.MessageBox.Show(show_value, "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);
        return;
      }

      // 練習モード
      var show_value_2 = "ピース「" + piece_index.ToString() + "」のポケット" + pocket_index.ToString() + "＝";
      // The practice branch reads any array entry and all five pockets, wraps the number in 「」 and
      // ignores message. Example: Data_Show(12, 5, "x", 1) shows ピース「12」のポケット5＝ followed by
      // Piece[12].Pocket5.
      if (pocket_index == 1)
      {
        show_value_2 += Piece[piece_index].Pocket1;
      }
      else if (pocket_index == 2)
      {
        show_value_2 += Piece[piece_index].Pocket2;
      }
      else if (pocket_index == 3)
      {
        show_value_2 += Piece[piece_index].Pocket3;
      }
      else if (pocket_index == 4)
      {
        show_value_2 += Piece[piece_index].Pocket4;
      }
      else if (pocket_index == 5)
      {
        show_value_2 += Piece[piece_index].Pocket5;
      }
      System.Windows.Forms.MessageBox.Show(show_value_2, "ピタゴラロジック",
         System.Windows.Forms.MessageBoxButtons.OK,
         System.Windows.Forms.MessageBoxIcon.Information);

    }

    // 練習モード
    private void ReadCSV()
    {
      // CSVファイルオープン
      if (System.IO.File.Exists(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"/Resource/Data/data.csv"))
      {
        // The path is built from the folder of the executing assembly. If the file is missing,
        // every entry keeps the defaults set in Initialize.
        using (System.IO.FileStream fileStream = System.IO.File.OpenRead(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"/Resource/Data/data.csv"))
        {
          // The reader uses its default UTF-8 decoding and detects a byte-order mark if the file
          // has one.
          using (System.IO.StreamReader reader = new System.IO.StreamReader(fileStream))
          {
            while (!reader.EndOfStream)
            {
              var line = reader.ReadLine();
              // Fields are split on every comma with no quote handling, and only lines with
              // exactly 11 fields are used. A blank line, a header row or a value containing a
              // comma either gives another field count or fails the number check, and is skipped.
              var values = line.Split(',');
              if (values.Length == 11)
              {
                int number = 0;

                // Number
                var number_text = values[0].Trim();
                if (number_text.Equals(""))
                { continue; }
                else
                {
                  if (int.TryParse(number_text, out number))
                  {
                    // Accepted numbers are 1 to 998. Zero, negatives, 999 and higher are skipped,
                    // which keeps the file away from the null entry 0, the practice piece at 999
                    // and entry 1000.
                    if (number <= 0 || number >= 999) { continue; }
                  }
                  else
                  {
                    continue;
                  }
                }

                // Pocket1
                int pocket1 = 0;
                var pocket1_text = values[1].Trim();

                // Pocket2
                int pocket2 = 0;
                var pocket2_text = values[2].Trim();

                // Pocket3
                int pocket3 = 0;
                var pocket3_text = values[3].Trim();

                // Pocket4
                int pocket4 = 0;
                var pocket4_text = values[4].Trim();

                // Pocket5
                int pocket5 = 0;
                var pocket5_text = values[5].Trim();

                // Color
                ColorOptions paint_color = ColorOptions.Blue;
                // Text fields are trimmed and lower-cased, so the matches below ignore case and
                // spaces: " RED " becomes red.
                var color_text = values[6].Trim().ToLower();

                // Shape
                ShapeOptions paint_shape = ShapeOptions.Dice;
                var shape_text = values[7].Trim().ToLower();

                // Size
                int paint_size = 0;
                var size_text = values[8].Trim();

                // Sound
                char paint_sound = 'J';
                var sound_text = values[9].Trim().ToLower();

                // Trace
                bool paint_trace = false;
                var trace_text = values[10].Trim().ToLower();

                // Pocket1
                if (int.TryParse(pocket1_text, out pocket1))
                {
                }
                else
                {
                  // A pocket field that is blank or not a whole number becomes 0; TryParse also
                  // leaves 0 in the out value when it fails.
                  pocket1 = 0;
                }

                // Pocket2
                if (int.TryParse(pocket2_text, out pocket2))
                {
                }
                else
                {
                  pocket2 = 0;
                }

                // Pocket3
                if (int.TryParse(pocket3_text, out pocket3))
                {
                }
                else
                {
                  pocket3 = 0;
                }

                // Pocket4
                if (int.TryParse(pocket4_text, out pocket4))
                {
                }
                else
                {
                  pocket4 = 0;
                }

                // Pocket5
                if (int.TryParse(pocket5_text, out pocket5))
                {
                }
                else
                {
                  pocket5 = 0;
                }

                // Color
                if (color_text.Equals("black"))
                {
                  paint_color = ColorOptions.Black; ;
                }
                else if (color_text.Equals("gray"))
                {
                  paint_color = ColorOptions.Gray; ;
                }
                else if (color_text.Equals("blue"))
                {
                  paint_color = ColorOptions.Blue; ;
                }
                else if (color_text.Equals("green"))
                {
                  paint_color = ColorOptions.Green; ;
                }
                else if (color_text.Equals("yellow"))
                {
                  paint_color = ColorOptions.Yellow; ;
                }
                else if (color_text.Equals("red"))
                {
                  paint_color = ColorOptions.Red; ;
                }
                else
                {
                  // An unknown or empty colour name falls back to Blue.
                  paint_color = ColorOptions.Blue;
                }

                // Shape
                if (shape_text.Equals("dice"))
                {
                  paint_shape = ShapeOptions.Dice; ;
                }
                else if (shape_text.Equals("ball"))
                {
                  paint_shape = ShapeOptions.Ball; ;
                }
                else if (shape_text.Equals("character"))
                {
                  paint_shape = ShapeOptions.Character; ;
                }
                else if (shape_text.Equals("beverage"))
                {
                  paint_shape = ShapeOptions.Beverage; ;
                }
                else
                {
                  // An unknown or empty shape name falls back to Dice.
                  paint_shape = ShapeOptions.Dice;
                }

                // Size
                int size_value;
                if (int.TryParse(size_text, out size_value))
                {
                  paint_size = size_value;
                }
                else
                {
                  // A size that does not parse becomes 0.
                  paint_size = 0;
                }

                // Sound
                if (sound_text.Equals("a"))
                {
                  // The letters a to g map to their upper-case forms. Anything else, such as h or
                  // a longer text, becomes 'J'.
                  paint_sound = 'A';
                }
                else if (sound_text.Equals("b"))
                {
                  paint_sound = 'B';
                }
                else if (sound_text.Equals("c"))
                {
                  paint_sound = 'C';
                }
                else if (sound_text.Equals("d"))
                {
                  paint_sound = 'D';
                }
                else if (sound_text.Equals("e"))
                {
                  paint_sound = 'E';
                }
                else if (sound_text.Equals("f"))
                {
                  paint_sound = 'F';
                }
                else if (sound_text.Equals("g"))
                {
                  paint_sound = 'G';
                }
                else
                {
                  paint_sound = 'J';
                }

                // Trace
                if (trace_text.Equals("true"))
                {
                  paint_trace = true;
                }
                else if (trace_text.Equals("false"))
                {
                  paint_trace = false;
                }
                else
                {
                  // Only the text true, in any case, gives Trace true; false and any other text
                  // give false.
                  paint_trace = false;
                }

                // Every field of the row is written, so a later line with the same number fully
                // replaces an earlier one. Example: "5, 10, x, 3, , 7, RED, ball, 2, c, TRUE"
                // gives Piece[5] pockets 10, 0, 3, 0 and 7, colour Red, shape Ball, size 2, sound
                // 'C' and Trace true.
                Piece[number].Pocket1 = pocket1;
                Piece[number].Pocket2 = pocket2;
                Piece[number].Pocket3 = pocket3;
                Piece[number].Pocket4 = pocket4;
                Piece[number].Pocket5 = pocket5;
                Piece[number].Color = paint_color;
                Piece[number].Shape = paint_shape;
                Piece[number].Size = paint_size;
                Piece[number].Sound = paint_sound;
                Piece[number].Trace = paint_trace;
              }

            }
            reader.Close(); reader.Dispose();
          }
          fileStream.Close(); fileStream.Dispose();
        }
      }

    }

    // 練習モード書込み
    private void WriteCSV()
    {
      // 消す
      if (System.IO.File.Exists(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"/Resource/Data/data.csv"))
      {
        // The old file is deleted first because File.OpenWrite opens an existing file without
        // truncating it. A shorter new text would otherwise leave the tail of the old file in
        // place.
        System.IO.File.Delete(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"/Resource/Data/data.csv");
      }

      // CSVファイル出力
      using (System.IO.FileStream fileStream = System.IO.File.OpenWrite(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"/Resource/Data/data.csv"))
      {
        // StreamWriter writes UTF-8 without a byte-order mark by default, which ReadCSV's reader
        // decodes.
        using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fileStream))
        {
          // Entries 1 to 998 are written, the same range ReadCSV accepts, so the practice piece at
          // 999 is not saved.
          for (var i = 1; i < 999; i++)
          {
            // Only entries with at least one non-zero pocket are written. An entry whose pockets
            // are all 0 is left out, so its colour, shape, size, sound and trace revert to their
            // defaults the next time the file is read.
            if (Piece[i].Pocket1 != 0 || Piece[i].Pocket2 != 0 || Piece[i].Pocket3 != 0 || Piece[i].Pocket4 != 0 || Piece[i].Pocket5 != 0)
            {
              System.Text.StringBuilder sb = new System.Text.StringBuilder();
              // Builds the 11 fields ReadCSV expects, in the same order. Example: Piece[3] with
              // Pocket2 = 4, Blue, Dice, size 0, sound 'J' and Trace false gives
              // 3,0,4,0,0,0,Blue,Dice,0,J,False.
              sb.Append(i);
              sb.Append(',');
              sb.Append(Piece[i].Pocket1);
              sb.Append(',');
              sb.Append(Piece[i].Pocket2);
              sb.Append(',');
              sb.Append(Piece[i].Pocket3);
              sb.Append(',');
              sb.Append(Piece[i].Pocket4);
              sb.Append(',');
              sb.Append(Piece[i].Pocket5);
              sb.Append(',');
              // Colour names are written capitalised, and ReadCSV lower-cases them before
              // matching. A value outside these six leaves the field empty, which reads back as
              // Blue.
              if (Piece[i].Color == ColorOptions.Black) { sb.Append("Black"); }
              else if (Piece[i].Color == ColorOptions.Gray) { sb.Append("Gray"); }
              else if (Piece[i].Color == ColorOptions.Blue) { sb.Append("Blue"); }
              else if (Piece[i].Color == ColorOptions.Green) { sb.Append("Green"); }
              else if (Piece[i].Color == ColorOptions.Yellow) { sb.Append("Yellow"); }
              else if (Piece[i].Color == ColorOptions.Red) { sb.Append("Red"); }
              sb.Append(',');
              // Shape names round-trip the same way; a value outside these four leaves the field
              // empty, which reads back as Dice.
              if (Piece[i].Shape == ShapeOptions.Dice) { sb.Append("Dice"); }
              else if (Piece[i].Shape == ShapeOptions.Ball) { sb.Append("Ball"); }
              else if (Piece[i].Shape == ShapeOptions.Character) { sb.Append("Character"); }
              else if (Piece[i].Shape == ShapeOptions.Beverage) { sb.Append("Beverage"); }
              sb.Append(',');
              sb.Append(Piece[i].Size);
              sb.Append(',');
              // Sound is written as its character. A to G read back unchanged, while any other
              // character, such as H, reads back as 'J'.
              sb.Append(Piece[i].Sound);
              sb.Append(',');
              // True and False are lower-cased by ReadCSV and match its true test.
              if (Piece[i].Trace == true) { sb.Append("True"); }
              else if (Piece[i].Trace == false) { sb.Append("False"); }
              writer.WriteLine(sb.ToString());
            }
          }
          writer.Close(); writer.Dispose();
        }
        fileStream.Close(); fileStream.Dispose();
      }
    }


    // メンバー変数
    private MapControl Map;
    /// <summary>
    /// Set in Initialize only when the map has a start position with exactly this name; otherwise
    /// it stays null. The same holds for Piece2 to Piece5.
    /// </summary>
    private Character Piece1;
    private Character Piece2;
    private Character Piece3;
    private Character Piece4;
    private Character Piece5;
    /// <summary>
    /// 1001 entries used from index 1. Entry 999 also serves as the practice piece in Items when
    /// the map has a Piece999 start position.
    /// </summary>
    private Character[] Piece;
    /// <summary>
    /// Every piece built from a start position, in start-position order. It is passed to the Viewer
    /// and searched by name with Single.
    /// </summary>
    private System.Collections.Generic.List<Character> Items;
    /// <summary>
    /// Created in Initialize, which shares its FormClosed handler with form_commands.
    /// </summary>
    private Viewer _Viewer;
    /// <summary>
    /// The command-log window that hosts listb. It is created together with the viewer and closed
    /// and disposed by Close.
    /// </summary>
    private System.Windows.Forms.Form form_commands;

  }
}

/*
 * Shows a maze board in a fixed 500x500 window and saves each redrawn state as a GIF frame, which
 * is later joined into one animation. The public constructor subscribes Map_Changed and
 * Character_Changed through EventMapping. Both handlers move onto the window's thread and call
 * Draw. Draw paints, in layers and while holding syncObject, the background, blocked tiles, tile
 * marks, trail dots from Recorder's history and the pieces into the off-screen _Image. It then
 * forces a repaint and grabs the window from the screen into a numbered frame file. OnPaint copies
 * _Image under the same lock. When a piece reports one of four ending properties, the handler
 * plays tones, shows a message and starts gifsicle through cmd to join the frames into
 * anim_file_name and delete them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Vellebex.Maze
{
    /// <summary>
    /// Window that owns the drawing buffer and the piece sprites. It reads the map, the piece list
    /// and Recorder's history but never assigns to any of them, and everything it draws ends up
    /// both on screen and in a frame file on disk.
    /// </summary>
    public class Viewer : Form
    {
        /// <summary>
        /// Board being shown. Draw reads its Source tiles and Layer, and its change event is routed
        /// to Map_Changed.
        /// </summary>
        MapControl _Map;
        /// <summary>
        /// Pieces on the board, in the order Draw first visits them when it builds the stacking
        /// order. Their names must be unique, because Draw finds each piece again by name with
        /// Single.
        /// </summary>
        List<Character> _Items;
        /// <summary>
        /// Cursor position, in client coordinates, where the left button went down; MouseMove
        /// measures the drag against it.
        /// </summary>
        Point mousePoint;
        /// <summary>
        /// Off-screen buffer, 500x500 pixels, that Draw paints each frame into and OnPaint copies
        /// to the window.
        /// </summary>
        Image _Image;
        /// <summary>
        /// Lock shared by Draw and OnPaint, so the window never copies _Image while a frame is only
        /// half drawn.
        /// </summary>
        object syncObject = new object();
        /// <summary>
        /// Board background, loaded once by the constructor and stretched to 500x471 at the start
        /// of each Draw.
        /// </summary>
        Image _Image_BackPanel;
        /// <summary>
        /// Current sprite for each piece colour. Draw reloads the field for a piece's colour just
        /// before drawing that piece, so each field holds whatever the last piece of that colour
        /// needed.
        /// </summary>
        Image _ColorPiece_Blue;
        Image _ColorPiece_Gray;
        Image _ColorPiece_Green;
        Image _ColorPiece_Red;
        Image _ColorPiece_Yellow;
        /// <summary>
        /// Number of the next captured frame. It is written as eight digits into the frame file
        /// name and only ever increases.
        /// </summary>
        int gif_ani_number = 0;
        /// <summary>
        /// 0 selects the coloured sprites and canvas_new2. The constructor treats every other value
        /// alike, but Draw forces the shared dice_all1 sprite only when this is exactly 1.
        /// </summary>
        int _GameType;
		/// <summary>
		/// Output file name passed to gifsicle. The public constructor replaces it with any
		/// non-empty name it is given.
		/// </summary>
		string anim_file_name = "gameAnim.gif";
		
		/// <summary>
		/// Sets up the fixed-size window and the drag handling. The public constructor chains to
		/// this one first, so these settings are in place before any image is loaded or any event
		/// is hooked.
		/// </summary>
		private Viewer()
        {
            WindowState = FormWindowState.Normal; // WindowStateをNormalに
            StartPosition = FormStartPosition.Manual; // StartPositionをFormStartPosition.Manualに
            // With a Manual start position, the location computed here is kept when the window is
            // shown. CenterToScreen centres the window, and the next lines shift it 300 pixels
            // left of centre: a centred X of 710 becomes 410.
            CenterToScreen();
            int x_offset = 300;
            Location = new Point(Location.X - x_offset, Location.Y);

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            // This client size is replaced when Width and Height are set to 500 below.
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "ピタゴラロジック「ボード」 v1.0";
            this.Text = "ピタゴラロジック「ボード」 v1.0";
            // FixedDialog removes the resizable border, and the equal MinimumSize and MaximumSize
            // set at the end also pin the size.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;

            // コントロールドラッグ移動用
            // マウスを押下したとき
            MouseDown += delegate(object sender, MouseEventArgs e)
            {
                // Only a press that includes the left button records a grab point. The bitwise
                // test also accepts a left press while other buttons are held.
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                    mousePoint = new Point(e.X, e.Y);
                }
            };
            // マウスを動かしたとき
            MouseMove += delegate(object sender, MouseEventArgs e)
            {
                // While the left button is held, the form moves by the distance the cursor has
                // drifted from the grab point. Because the form follows the cursor, the grab point
                // stays under it. Pressing at (100, 50) and moving to (110, 45) shifts the window
                // 10 right and 5 up.
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                    Left += e.X - mousePoint.X;
                    Top += e.Y - mousePoint.Y;
                }
            };

            // ちらつき防止処理
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // The outer size becomes 500x500, replacing the client size set above. _Image is built
            // from these same numbers, so the buffer matches the outer window, not the smaller
            // client area.
            Width = 500;
            Height = 500;
            _Image = new Bitmap(Width, Height);
            // Placeholder value; the public constructor stores the real game type.
            _GameType = 0;

            //ウィンドウステータスを変更する
            MinimumSize = this.Size;
            // Equal minimum and maximum sizes lock the window at 500x500.
            MaximumSize = this.Size;
        }

        /// <summary>
        /// Takes the board, its pieces, the game type and the animation output name. map and items
        /// must not be null. anim_file_name_set must not be null either, because Equals is called
        /// on it before any null check is reached.
        /// </summary>
        public Viewer(MapControl map, List<Character> items, int GameType, string anim_file_name_set)
            : this()
        {
			
			// An empty name keeps the default gameAnim.gif; any other text, spaces included,
			// becomes the output name.
			if(!anim_file_name_set.Equals("")){
				anim_file_name = anim_file_name_set;
			}
			
            // _GameType is read again by Draw for every piece, while the parameter GameType is
            // used below to pick the startup images.
            _GameType = GameType;

            // Both checks throw ArgumentNullException without a parameter name.
            if (map == null) {
                throw new ArgumentNullException();
            }

            if (items == null) {
                throw new ArgumentNullException();
            }

            _Map = map;
            _Items = items;

            // Subscribing reads _Map and _Items, so it must follow their assignment.
            EventMapping();

            // GameType 0 gets canvas_new2 and any other value gets canvas_new3. The path is
            // relative, so Image.FromFile resolves it against the process's current directory.
            if (GameType == 0) {
                _Image_BackPanel = Image.FromFile("Resource/Image/canvas_new2.png");
            } else {
                _Image_BackPanel = Image.FromFile("Resource/Image/canvas_new3.png");
            }
            this.BackColor = Color.White;

            /* ゲーム開始前に表示させる */
            Graphics g = Graphics.FromImage(_Image);
            // Paints the board into _Image so the first OnPaint shows it before any piece moves.
            // The 500x471 target stretches the image to that size and leaves the lowest 29 rows of
            // the 500-high buffer unpainted.
            g.DrawImage(_Image_BackPanel, 0, 0, 500, 471);
            g.Dispose();


            // Starting sprites are one image per colour for GameType 0, or the same dice_all1
            // image for every colour otherwise. Draw replaces them for each piece.
            if (GameType == 0) {
                _ColorPiece_Blue = Image.FromFile("Resource/Image/dice_b1.png");
                _ColorPiece_Gray = Image.FromFile("Resource/Image/dice_c1.png");
                _ColorPiece_Green = Image.FromFile("Resource/Image/dice_e1.png");
                _ColorPiece_Red = Image.FromFile("Resource/Image/dice_a1.png");
                _ColorPiece_Yellow = Image.FromFile("Resource/Image/dice_d1.png");
            } else {
                _ColorPiece_Blue = Image.FromFile("Resource/Image/dice_all1.png");
                _ColorPiece_Gray = Image.FromFile("Resource/Image/dice_all1.png");
                _ColorPiece_Green = Image.FromFile("Resource/Image/dice_all1.png");
                _ColorPiece_Red = Image.FromFile("Resource/Image/dice_all1.png");
                _ColorPiece_Yellow = Image.FromFile("Resource/Image/dice_all1.png");
            }
        }

        /// <summary>
        /// Hides Control.Refresh with a plain forward. A call made through a Form or Control
        /// reference skips this method and reaches the base directly, with the same effect.
        /// </summary>
        public new void Refresh()
        {
            base.Refresh();
        }

        /// <summary>
        /// Same plain forward as Refresh, for Show.
        /// </summary>
        public new void Show()
        {
            base.Show();
        }

        /// <summary>
        /// Subscribes Map_Changed to the map and Character_Changed to every piece now in _Items.
        /// Each handler is removed before it is added. Delegates built from the same method and
        /// target compare equal, so running this again still leaves exactly one subscription each.
        /// Pieces added to _Items afterwards get no handler until this runs again.
        /// </summary>
        public void EventMapping()
        {
            _Map.PropertyChangedByMapElement -= new EventHandler<PropertyChangedByMapElementEventArgs>(Map_Changed);
            _Map.PropertyChangedByMapElement += new EventHandler<PropertyChangedByMapElementEventArgs>(Map_Changed);

            foreach (var item in _Items) {
                item.PropertyChangedByCharacterElement -= new EventHandler<PropertyChangedByCharacterElementEventArgs>(Character_Changed);
                item.PropertyChangedByCharacterElement += new EventHandler<PropertyChangedByCharacterElementEventArgs>(Character_Changed);
            }
        }

        /// <summary>
        /// Redraws on every map change, whichever property changed, and so also saves one frame per
        /// change.
        /// </summary>
        private void Map_Changed(object sender, PropertyChangedByMapElementEventArgs e)
        {
            // A change made on the logic's thread is redrawn on the window's own thread while it is open.
            if (this.InvokeRequired && this.IsHandleCreated) {
                // Invoke waits for the window thread to finish, so the thread that raised the
                // event is held until the frame is drawn, captured and saved. Before the window
                // handle exists the test is false, and Draw runs directly on the calling thread.
                this.Invoke(new EventHandler<PropertyChangedByMapElementEventArgs>(Map_Changed), sender, e);
                return;
            }
            Draw();
        }

        /// <summary>
        /// Handles every piece event. The four ending properties play tones, show a message and
        /// start joining the saved frames. Any other property redraws. After that, X and Y changes
        /// call Helper.Wait.
        /// </summary>
        private void Character_Changed(object sender, PropertyChangedByCharacterElementEventArgs e)
        {
            if (this.InvokeRequired && this.IsHandleCreated) {
                // Same hand-over as in Map_Changed. The raising thread stays blocked in Invoke
                // through the redraw, any message box and the wait at the end.
                this.Invoke(new EventHandler<PropertyChangedByCharacterElementEventArgs>(Character_Changed), sender, e);
                return;
            }

            // OutOfBounds plays four falling tones, shows an information box and then joins the
            // frames. Draw is not called on this path, so the newest frame on disk is the one from
            // the previous redraw.
            if (e.PropertyName.Equals("OutOfBounds")) {

                // Console.Beep blocks for each tone, so these four take 500 ms in total before the
                // message box opens.
                Console.Beep(1396, 100);
                Console.Beep(1318, 100);
                Console.Beep(1174, 100);
                Console.Beep(1046, 200);

                // MessageBox.Show is modal, so the frames are not joined until the user closes the
                // box.
                MessageBox.Show("ピースが地図の外へ出ましたので、終了しました。",
                    "ピタゴラロジック",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                /* GIFアニメ作成 */
                System.Diagnostics.Process cmd = new System.Diagnostics.Process();

                // cmd /C runs the chained commands and then exits. Each '&' runs the next command
                // whether or not the previous one succeeded: change into ./Resource/Anim/, let
                // gifsicle join every XXXX_ frame with a 25-hundredths-of-a-second delay and
                // endless looping into the quoted output name, then delete the frames.
                System.Diagnostics.ProcessStartInfo cmd_info = new System.Diagnostics.ProcessStartInfo();
                cmd_info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                cmd_info.FileName = "cmd.exe";
                // Draw writes the frames under the executable's folder, while this cd is relative
                // to the current directory. The two refer to the same folder when the process's
                // current directory is the executable's folder.
                cmd_info.Arguments = "/C cd ./Resource/Anim/ & gifsicle.exe --delay=25 --loop XXXX_*.gif > " + QuotedAnimFileName() + " & del XXXX_*.gif";
                cmd.StartInfo = cmd_info;
                // Start returns without waiting for cmd. Dispose only releases this Process
                // object, and the joining carries on by itself after the handler returns.
                cmd.Start();
                cmd.Dispose();

            } else if (e.PropertyName.Equals("EndProgramSuccess")) {

                // These four tones total 600 ms.
                Console.Beep(1046, 100);
                Console.Beep(1174, 100);
                Console.Beep(1318, 100);
                Console.Beep(1396, 300);

                MessageBox.Show("成功おめでとう！",
                    "ピタゴラロジック",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                /* GIFアニメ作成 */
                System.Diagnostics.Process cmd = new System.Diagnostics.Process();

                System.Diagnostics.ProcessStartInfo cmd_info = new System.Diagnostics.ProcessStartInfo();
                cmd_info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                cmd_info.FileName = "cmd.exe";
                cmd_info.Arguments = "/C cd ./Resource/Anim/ & gifsicle.exe --delay=25 --loop XXXX_*.gif > " + QuotedAnimFileName() + " & del XXXX_*.gif";
                cmd.StartInfo = cmd_info;
                cmd.Start();
                cmd.Dispose();
            }
            else if (e.PropertyName.Equals("EndProgramSuccessNoRule"))
            {

                // EndProgramSuccessNoRule uses the same rising tones as a success, with its own
                // message text.
                Console.Beep(1046, 100);
                Console.Beep(1174, 100);
                Console.Beep(1318, 100);
                Console.Beep(1396, 300);

                MessageBox.Show("ロジックが終了しました。",
                    "ピタゴラロジック",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                /* GIFアニメ作成 */
                System.Diagnostics.Process cmd = new System.Diagnostics.Process();

                System.Diagnostics.ProcessStartInfo cmd_info = new System.Diagnostics.ProcessStartInfo();
                cmd_info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                cmd_info.FileName = "cmd.exe";
                cmd_info.Arguments = "/C cd ./Resource/Anim/ & gifsicle.exe --delay=25 --loop XXXX_*.gif > " + QuotedAnimFileName() + " & del XXXX_*.gif";
                cmd.StartInfo = cmd_info;
                cmd.Start();
                cmd.Dispose();
            }
            else if (e.PropertyName.Equals("EndProgramNotSuccess"))
            {

                // EndProgramNotSuccess reuses the falling tones of OutOfBounds.
                Console.Beep(1396, 100);
                Console.Beep(1318, 100);
                Console.Beep(1174, 100);
                Console.Beep(1046, 200);

                MessageBox.Show("残念でした！",
                    "ピタゴラロジック",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                /* GIFアニメ作成 */
                System.Diagnostics.Process cmd = new System.Diagnostics.Process();

                System.Diagnostics.ProcessStartInfo cmd_info = new System.Diagnostics.ProcessStartInfo();
                cmd_info.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                cmd_info.FileName = "cmd.exe";
                // The command is identical in all four endings, so every ending writes to the same
                // anim_file_name and deletes every XXXX_ frame in that folder.
                cmd_info.Arguments = "/C cd ./Resource/Anim/ & gifsicle.exe --delay=25 --loop XXXX_*.gif > " + QuotedAnimFileName() + " & del XXXX_*.gif";
                cmd.StartInfo = cmd_info;
                cmd.Start();
                cmd.Dispose();
            }else {
                // Every non-ending property change redraws the board and saves one frame,
                // whichever property it is.
                Draw();
            }

            //スリープ
            if (e.PropertyName == "X" || e.PropertyName == "Y") {
                // Only X and Y changes call Helper.Wait, after their redraw. All other properties,
                // including the four endings, return without it.
                Helper.Wait(Helper.WaitMilliSecond);
            }
        }

        // コマンドに渡すファイル名を引用符で囲む
        private string QuotedAnimFileName()
        {
            // Removes every double quote and percent sign, then wraps the name in double quotes.
            // The name therefore stays one argument even with spaces, cannot close the quotes
            // early, and holds no %...% reference for cmd to expand. my anim%1.gif becomes "my
            // anim1.gif".
            return "\"" + anim_file_name.Replace("\"", "").Replace("%", "") + "\"";
        }

        //  描画処理 
        public void Draw()
        {
            // names, counts and countSeq are parallel arrays. Slot i holds a piece name, how many
            // pieces share that piece's cell, and its 1-based place in the cell's drawing order.
            // All three are sized to the piece count, and the drawing loop below expects every
            // slot to be filled.
            string[] names = new string[_Items.Count];
            int[] counts = new int[_Items.Count];
            int[] countSeq = new int[_Items.Count];

            // index is the next free slot while the slots are built; the drawing loop reuses it as
            // its counter.
            var index = 0;

            // Held across all drawing so that OnPaint waits for a complete frame. The lock is
            // released before Refresh and the screen capture.
            lock (syncObject) {
                using (Graphics graphics = Graphics.FromImage(_Image)) {

                    //グラフィックを描画する。
                    /************************************************
                     * 地図
                     * **********************************************/
                    graphics.DrawImage(_Image_BackPanel, 0, 0, 500, 471);

                    //NG
                    foreach (var tile in _Map.Source.Where(m => m.Enabled == false)) {
                        // Disabled tiles get the NoEntry image at 25x25, reloaded from disk for
                        // each tile. Y counts from 1, hence the Y - 1. Tile (2, 3) lands at x =
                        // (int)(2*34.7 + 29.3) = 98 and y = (3-1)*36 + 62 = 134.
                        Image spriteImage = Image.FromFile("Resource/Image/NoEntry.png");
                        graphics.DrawImage(spriteImage, (int)(tile.X * 34.7 + 29.3), ((tile.Y - 1) * 36) + 62, 25F, 25F);
                        spriteImage.Dispose();

                    }

                    //木
                    foreach (var tile in _Map.Source.Where(m => m.Enabled == true && m.Data1 > 0)) {
                        // Enabled tiles with Data1 above zero get a 32x32 image, placed 3 pixels
                        // left of and above the NoEntry spot: tile (2, 3) goes to (95, 131). A
                        // tile can match both this and the puddle test; the puddle, drawn next at
                        // the same spot and size, covers this image.
                        Image spriteImage = Image.FromFile("Resource/Image/pixta_27299570_S.png");
                        graphics.DrawImage(spriteImage, (int)
                            (tile.X * 34.7 + 26), (tile.Y - 1) * 36 + 59, 32F, 32F);
                        spriteImage.Dispose();
                    }

                    //水
                    foreach (var tile in _Map.Source.Where(m => m.Enabled == true && m.Puddle > 0)) {
                        // Enabled tiles with Puddle above zero get puddle.png. This layer is drawn
                        // after the tile marks and before trails and pieces, which cover it.
                        Image spriteImage = Image.FromFile("Resource/Image/puddle.png");
                        graphics.DrawImage(spriteImage, (int)
                            (tile.X * 34.7 + 26), (tile.Y - 1) * 36 + 59, 32F, 32F);
                        spriteImage.Dispose();
                    }

                    /************************************************
                     * 転がった（ドット絵）
                     * **********************************************/
                    foreach (var c in _Items) {

                        // Replays, in SEQ order, every X or Y record of this piece on the current
                        // layer. Matching is by name and layer, so moves recorded on other layers
                        // leave no dots here. The whole history is queried again once per piece.
                        foreach (var record in Recorder.ItemsByRecord().Where(r => r.Layer == _Map.Layer && r.Character.Name == c.Name && (r.PropertyName == "X" || r.PropertyName == "Y")).OrderBy(r => r.SEQ)) {
                            // Records with X below 0 or Y below 1 are skipped, so positions off
                            // the board leave no dot.
                            if (record.Character.X >= 0 && record.Character.Y - 1 >= 0) {
                                // Only records whose Character has Trace set draw a dot. Each
                                // colour has its own dot image and offset in the cell, so up to
                                // five colours can mark one cell side by side: blue top-left (+25,
                                // +60), gray bottom-left (+25, +82), green centre (+36, +71), red
                                // top-right (+48, +60), yellow bottom-right (+48, +82).
                                if (record.Character.Color == ColorOptions.Blue && record.Character.Trace == true) {

                                    Image spriteImage_path = Image.FromFile("Resource/Image/dot_b.png");

                                    // No size is passed, so the dot keeps its image size. Blue at
                                    // (1, 1) gives x = (int)(1*34.8 + 25) = 59 and y =
                                    // (int)(0*35.8 + 60) = 60.
                                    graphics.DrawImage(spriteImage_path, (int)
                                        (record.Character.X * 34.8 + 25), (int)((record.Character.Y - 1) * 35.8 + 60));
                                    spriteImage_path.Dispose();

                                } else if (record.Character.Color == ColorOptions.Gray && record.Character.Trace == true) {

                                    // Gray sits 22 pixels below blue in the same column.
                                    Image spriteImage_path = Image.FromFile("Resource/Image/dot_c.png");

                                    graphics.DrawImage(spriteImage_path, (int)
                                        (record.Character.X * 34.8 + 25), (int)((record.Character.Y - 1) * 35.8 + 82));
                                    spriteImage_path.Dispose();

                                } else if (record.Character.Color == ColorOptions.Green && record.Character.Trace == true) {

                                    // Green sits between the other four, 11 pixels in from each.
                                    Image spriteImage_path = Image.FromFile("Resource/Image/dot_e.png");

                                    graphics.DrawImage(spriteImage_path, (int)
                                        (record.Character.X * 34.8 + 36), (int)((record.Character.Y - 1) * 35.8 + 71));
                                    spriteImage_path.Dispose();

                                } else if (record.Character.Color == ColorOptions.Red && record.Character.Trace == true) {

                                    // Red shares blue's row, 23 pixels to the right.
                                    Image spriteImage_path = Image.FromFile("Resource/Image/dot_a.png");

                                    graphics.DrawImage(spriteImage_path, (int)
                                        (record.Character.X * 34.8 + 48), (int)((record.Character.Y - 1) * 35.8 + 60));
                                    spriteImage_path.Dispose();

                                } else if (record.Character.Color == ColorOptions.Yellow && record.Character.Trace == true) {

                                    // Yellow shares gray's row and red's column.
                                    Image spriteImage_path = Image.FromFile("Resource/Image/dot_d.png");

                                    graphics.DrawImage(spriteImage_path, (int)
                                        (record.Character.X * 34.8 + 48), (int)((record.Character.Y - 1) * 35.8 + 82));
                                    spriteImage_path.Dispose();
                                }
                            }
                        }
                    }

                    /***********************************************
                     * ピース描画
                     **********************************************/
                    foreach (var item in _Items) {
                        // Builds the drawing order one cell at a time. The first piece met in a
                        // cell fills slots for all pieces there, and the name check makes the loop
                        // skip that cell's other pieces when it reaches them.
                        if (!names.Contains(item.Name)) {
                            // itemsSameXY includes item itself, so it has at least one member. The
                            // query is lazy, so each Count() below runs it again.
                            var itemsSameXY = _Items.Where(i => i.X == item.X && i.Y == item.Y);

                            // Joins Recorder's history to the pieces in this cell. It keeps
                            // records on the current layer whose Character position equals this
                            // cell, newest SEQ first.
                            var groupingRecord =
                                   from record in Recorder.ItemsByRecord()
                                   join character in itemsSameXY
                                   on record.Character.Name equals character.Name
                                   where record.Layer == _Map.Layer && record.Character.X == item.X && record.Character.Y == item.Y
                                   orderby record.SEQ descending
                                   select record;

                            var groupingResults = new List<Record>();
                            foreach (var record in groupingRecord) {
                                // Stops once every piece in the cell has one record.
                                if (groupingResults.Count == itemsSameXY.Count()) break;

                                var rest = groupingResults
                                    .Where(r => r.Character.Name == record.Character.Name);

                                // Keeps only the first, and so newest, record for each name. Each
                                // piece therefore contributes the SEQ of its latest record at this
                                // cell.
                                if (rest.Count() < 1) groupingResults.Add(record);
                            }

                            // stacked counts every piece in the cell, including any with no
                            // matching record; such a piece gets no slot here.
                            var stacked = itemsSameXY.Count();
                            var seq = 0;
                            // Ascending SEQ puts the piece whose latest record here is oldest
                            // first, and the newest one last, so the newest is drawn on top.
                            // Pieces whose latest SEQ values are 7 and 12 get countSeq 1 and 2 in
                            // that order, and both get count 2.
                            foreach (var record in groupingResults.OrderBy(r => r.SEQ)) {
                                names[index] = record.Character.Name;
                                counts[index] = stacked;
                                countSeq[index] = ++seq;
                                index++;
                            }
                        }
                    }

                    //スプライトの重なりをシミュレートする為の座標増加値
                    float pieceSizeX = 35;
                    // These start values equal the Size 5 settings. A piece whose Size is outside
                    // 1 to 5 keeps whatever the previous piece set.
                    float pieceSizeY = 35;

                    /* 差分*/
                    float piece_def_g_pos_X = 0;
                    // piece_def_g_pos_X and piece_def_g_pos_Y move a smaller sprite right and
                    // down, toward the middle of its spot.
                    float piece_def_g_pos_Y = 0;

                    // Draws the slots in the order built above. Within a cell, the lower countSeq
                    // is drawn first and later sprites overlap it.
                    for (index = 0; index < names.Length; index++) {

                        // Single throws unless exactly one piece carries the slot's name. An
                        // unfilled slot holds null.
                        var item = _Items
                            .Where(i => i.Name == names[index]).Single();


                        // A piece with MakeSound 0 plays its Sound letter on every Draw, not only
                        // when it moves. C to B map to 523 to 987 Hz, and any other character is
                        // silent. Each beep blocks for 50 ms while the lock is held.
                        if (item.MakeSound == 0) {
                            switch (item.Sound) {
                                case 'C':
                                    Console.Beep(523, 50);
                                    break;
                                case 'D':
                                    Console.Beep(587, 50);
                                    break;
                                case 'E':
                                    Console.Beep(659, 50);
                                    break;
                                case 'F':
                                    Console.Beep(698, 50);
                                    break;
                                case 'G':
                                    Console.Beep(783, 50);
                                    break;
                                case 'A':
                                    Console.Beep(880, 50);
                                    break;
                                case 'B':
                                    Console.Beep(987, 50);
                                    break;
                            }
                        }

                        // Size picks the sprite edge and its inset. 1 gives 21 px with inset 7, 2
                        // gives 24.5 with 5, 3 gives 28 with (4, 3), 4 gives 31.5 with (2, 1), and
                        // 5 gives 35 with no inset. Each step adds 3.5 px to the edge.
                        if (item.Size == 1) {
                            pieceSizeX = 21;
                            pieceSizeY = 21;
                            piece_def_g_pos_X = 7;
                            piece_def_g_pos_Y = 7;
                        } else if (item.Size == 2) {
                            pieceSizeX = 24.5F;
                            pieceSizeY = 24.5F;
                            piece_def_g_pos_X = 5;
                            piece_def_g_pos_Y = 5;
                        } else if (item.Size == 3) {
                            pieceSizeX = 28;
                            pieceSizeY = 28;
                            piece_def_g_pos_X = 4;
                            piece_def_g_pos_Y = 3;
                        } else if (item.Size == 4) {
                            pieceSizeX = 31.5F;
                            pieceSizeY = 31.5F;
                            piece_def_g_pos_X = 2;
                            piece_def_g_pos_Y = 1;
                        } else if (item.Size == 5) {
                            pieceSizeX = 35;
                            pieceSizeY = 35;
                            piece_def_g_pos_X = 0;
                            piece_def_g_pos_Y = 0;
                        }

                        // Picks the sprite file from colour, shape and Weight and stores it in
                        // that colour's field. Weight 1 or below uses the ...1 image, 2 to 4 use
                        // their own, and 5 or more use the ...5 image. A shape outside the four
                        // listed keeps the field's previous image.
                        if (item.Color == ColorOptions.Blue) {
                            if (item.Shape == ShapeOptions.Dice) {
                                if (item.Weight <= 1) {
                                    // Blue files carry the letter b. Each image is loaded again
                                    // from disk every time the piece is drawn.
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/dice_b1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/dice_b2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/dice_b3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/dice_b4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/dice_b5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Ball) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/ball_b1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/ball_b2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/ball_b3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/ball_b4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/ball_b5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Character) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/cara_b1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/cara_b2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/cara_b3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/cara_b4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/cara_b5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Beverage) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/beverage_b1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/beverage_b2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/beverage_b3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/beverage_b4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Blue = Image.FromFile("Resource/Image/beverage_b5.png");
                                }
                            }
                        } else if (item.Color == ColorOptions.Gray) {
                            // Gray files use the letter c, with the same shape and weight steps as
                            // blue.
                            if (item.Shape == ShapeOptions.Dice) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/dice_c1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/dice_c2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/dice_c3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/dice_c4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/dice_c5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Ball) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/ball_c1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/ball_c2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/ball_c3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/ball_c4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/ball_c5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Character) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/cara_c1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/cara_c2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/cara_c3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/cara_c4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/cara_c5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Beverage) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/beverage_c1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/beverage_c2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/beverage_c3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/beverage_c4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Gray = Image.FromFile("Resource/Image/beverage_c5.png");
                                }
                            }
                        } else if (item.Color == ColorOptions.Green) {
                            // Green files use the letter e, with the same steps.
                            if (item.Shape == ShapeOptions.Dice) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/dice_e1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/dice_e2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/dice_e3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/dice_e4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/dice_e5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Ball) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/ball_e1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/ball_e2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/ball_e3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/ball_e4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/ball_e5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Character) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/cara_e1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/cara_e2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/cara_e3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/cara_e4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/cara_e5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Beverage) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/beverage_e1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/beverage_e2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/beverage_e3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/beverage_e4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Green = Image.FromFile("Resource/Image/beverage_e5.png");
                                }
                            }
                        } else if (item.Color == ColorOptions.Red) {
                            // Red files use the letter a, with the same steps.
                            if (item.Shape == ShapeOptions.Dice) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/dice_a1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/dice_a2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/dice_a3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/dice_a4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/dice_a5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Ball) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/ball_a1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/ball_a2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/ball_a3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/ball_a4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/ball_a5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Character) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/cara_a1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/cara_a2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/cara_a3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/cara_a4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/cara_a5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Beverage) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/beverage_a1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/beverage_a2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/beverage_a3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/beverage_a4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Red = Image.FromFile("Resource/Image/beverage_a5.png");
                                }
                            }
                        } else if (item.Color == ColorOptions.Yellow) {
                            // Yellow files use the letter d, with the same steps.
                            if (item.Shape == ShapeOptions.Dice) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/dice_d1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/dice_d2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/dice_d3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/dice_d4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/dice_d5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Ball) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/ball_d1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/ball_d2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/ball_d3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/ball_d4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/ball_d5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Character) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/cara_d1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/cara_d2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/cara_d3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/cara_d4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/cara_d5.png");
                                }
                            } else if (item.Shape == ShapeOptions.Beverage) {
                                if (item.Weight <= 1) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/beverage_d1.png");
                                } else if (item.Weight == 2) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/beverage_d2.png");
                                } else if (item.Weight == 3) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/beverage_d3.png");
                                } else if (item.Weight == 4) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/beverage_d4.png");
                                } else if (item.Weight >= 5) {
                                    _ColorPiece_Yellow = Image.FromFile("Resource/Image/beverage_d5.png");
                                }
                            }
                        }

                        // Game type 1 overrides the choice above and shows dice_all1 for every
                        // colour, so all pieces look alike. The file is loaded five times for each
                        // piece.
                        if (_GameType == 1) {
                            _ColorPiece_Blue = Image.FromFile("Resource/Image/dice_all1.png");
                            _ColorPiece_Gray = Image.FromFile("Resource/Image/dice_all1.png");
                            _ColorPiece_Green = Image.FromFile("Resource/Image/dice_all1.png");
                            _ColorPiece_Red = Image.FromFile("Resource/Image/dice_all1.png");
                            _ColorPiece_Yellow = Image.FromFile("Resource/Image/dice_all1.png");
                        }

                        // counts[index] gives how many pieces share the cell, and countSeq[index]
                        // gives which spot this piece takes. A count above 5 matches no branch,
                        // and the piece is not drawn.
                        if (counts[index] == 1) {
                            #region スプライト１個ごとの描画
                            // A lone piece uses scales 34.6 and 35.9, not the 34.7 and 35.8 used
                            // for stacked pieces. Size 5 at (2, 3) gives x = (int)(0 + 69.2 + 24)
                            // = 93 and y = (int)(0 + 71.8 + 59) = 130.
                            if (countSeq[index] == 1) {
                                // Every colour branch draws at the same spot with only the sprite
                                // field differing; a colour outside these five is not drawn.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue, (int)(piece_def_g_pos_X + item.X * 34.6 + 24),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.9 + 59), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray, (int)(piece_def_g_pos_X + item.X * 34.6 + 24),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.9 + 59), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green, (int)(piece_def_g_pos_X + item.X * 34.6 + 24),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.9 + 59), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red, (int)(piece_def_g_pos_X + item.X * 34.6 + 24),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.9 + 59), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow, (int)(piece_def_g_pos_X + item.X * 34.6 + 24),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.9 + 59), pieceSizeX, pieceSizeY);
                                }
                            }

                            #endregion
                        } else if (counts[index] == 2) {
                            #region スプライト２個の時の描画（重なり）
                            // Two pieces sit on a diagonal: the first at the base point, the
                            // second 16 px right and down. Base for (2, 3) with no inset: x =
                            // (int)(69.4 + 22 - 6) = 85, y = (int)(71.6 + 22 + 65 - 33) = 125.
                            if (countSeq[index] == 1) {
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 2) {
                                // The second of two lands at (101, 141) for that same cell,
                                // covering the lower right of the first.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            }
                            #endregion
                        } else if (counts[index] == 3) {
                            #region スプライト3個の時の描画（重なり）

                            // Three pieces form a triangle: first top middle (+8, 0), second
                            // bottom left (0, +16), third bottom right (+16, +16).
                            if (countSeq[index] == 1) {
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 8 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 8 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 8 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 8 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 8 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 2) {
                                // Bottom left spot of the triangle.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 3) {
                                // Bottom right spot, drawn last among the three.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            }
                            #endregion
                        } else if (counts[index] == 4) {
                            #region スプライト4個の時の描画（重なり）
                            // Four pieces fill a 2x2 grid in reading order: (0, 0), (16, 0), (0,
                            // 16), (16, 16).
                            if (countSeq[index] == 1) {
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 2) {
                                // Top right of the grid.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 3) {
                                // Bottom left of the grid.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 0 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 4) {
                                // Bottom right of the grid, drawn last among the four.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        (int)(piece_def_g_pos_X + item.X * 34.7 + 22 + 16 - 6),
                                        (int)(piece_def_g_pos_Y + (item.Y - 1) * 35.8 + 22 + 16 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            }
                            #endregion
                        } else if (counts[index] == 5) {
                            #region スプライト5個の時の描画（重なり）
                            // Five pieces take the four grid corners plus the centre (+8, +8) as
                            // the third spot. Here the inset is added after the int cast, which
                            // gives the same pixel as the other counts because every inset is a
                            // whole number.
                            if (countSeq[index] == 1) {
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6),
                                        piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6),
                                        piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6),
                                        piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6),
                                        piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6),
                                        piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33), pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 2) {
                                // Second of five, top right.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 0 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 3) {
                                // Third of five, the centre, 8 px in from the base point in both
                                // directions, drawn over the two top pieces.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 8 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 8 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 8 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 8 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 8 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 8 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 8 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 8 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 8 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 8 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 4) {
                                // Fourth of five, bottom left.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 0 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                }
                            } else if (countSeq[index] == 5) {
                                // Fifth of five, bottom right. As with every count, the sprite
                                // drawn last is the newest piece in the cell.
                                if (item.Color == ColorOptions.Blue) {
                                    graphics.DrawImage(_ColorPiece_Blue,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Gray) {
                                    graphics.DrawImage(_ColorPiece_Gray,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Green) {
                                    graphics.DrawImage(_ColorPiece_Green,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Red) {
                                    graphics.DrawImage(_ColorPiece_Red,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                } else if (item.Color == ColorOptions.Yellow) {
                                    graphics.DrawImage(_ColorPiece_Yellow,
                                        piece_def_g_pos_X + (int)(item.X * 34.7 + 22 + 16 - 6), piece_def_g_pos_Y + (int)((item.Y - 1) * 35.8 + 22 + 16 + 65 - 33),
                                        pieceSizeX, pieceSizeY);
                                }
                            }
                            #endregion
                        } //end スプライト5個描画
                    } //end for index

                    //グラフィックのリソースを解放
                } //end using
            } //end lock

            // Refresh repaints the finished _Image at once, so the capture below shows this step.
            this.Refresh();

            /************************************************
             * GIFアニメ用処理
             ************************************************/
            System.Drawing.Size wind_size = this.Size;

            // The frame bitmap has the window's outer size, 500x500.
            Bitmap bitmap = new Bitmap(wind_size.Width, wind_size.Height);
            Graphics bitmap_graphics = Graphics.FromImage(bitmap);

            // Copies screen pixels starting 2 px right of the window's outer top-left corner, in
            // an area 4 px narrower and 1 px shorter than the window. The frame shows whatever is
            // on screen there, including anything covering the window. The uncopied right columns
            // and bottom row stay blank.
            bitmap_graphics.CopyFromScreen(new Point(Location.X + 2, Location.Y),
                new Point(0, 0), new Size(wind_size.Width - 4, wind_size.Height - 1));	//Location, Size

            // Saves under the executable's folder as XXXX_ plus an eight-digit counter, so frame 7
            // is XXXX_00000007.gif. Equal-length names keep text order the same as frame order.
            // The Resource/Anim folder must already exist.
            bitmap.Save(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) +
                      "/Resource/"+"Anim/" + "XXXX_" + gif_ani_number.ToString("D8") + ".gif", System.Drawing.Imaging.ImageFormat.Gif);
					  
            bitmap_graphics.Dispose();
            bitmap.Dispose();
			
			
            // Counts on after each save and is not reset when an animation is joined, so frame
            // names are not reused within a run.
            gif_ani_number += 1;
        }

        /// <summary>
        /// Paints the last finished frame. Holding syncObject makes a paint that arrives during
        /// Draw wait until the frame is complete.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            lock (syncObject) {
                base.OnPaint(e);
                // Drawn at the image's own size from the client origin; base.OnPaint runs first,
                // so this image goes on top of anything it paints.
                e.Graphics.DrawImage(_Image, 0, 0);
            }
        }
    }
}

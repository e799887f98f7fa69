/*
 * Loads a map, shows it in a viewer and runs one round per call to Execute(params). Each round
 * rebuilds up to five named pieces from the given templates, places them at the map's start
 * positions, runs the empty Execute() and raises Succeed for every piece standing on a finish
 * position. While a piece is live, its PropertyChanged events are added to Recorder together with
 * the map layer. Items is one list shared with the viewer and with Notify.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

namespace Vellebex.Maze
{
    public class UserDefined2
    {
        /// <summary>
        /// Each Piece field holds the live piece for one name, so its handler can record that piece
        /// and later be unhooked.
        /// </summary>
        private MapControl Map;
        private Character Piece1;
        private Character Piece2;
        private Character Piece3;
        private Character Piece4;
        private Character Piece5;

        /// <summary>
        /// The viewer receives this same list in Initialize, so GetReady clears and refills it
        /// instead of replacing it; assigning a new list would leave the viewer drawing the old
        /// one.
        /// </summary>
        private List<Character> Items;

        private Viewer _Viewer;

        /// <summary> 実行関数 </summary>
        public void Execute()
        {
        }

        public UserDefined2()
        {
            Map = new MapControl(@"Resource/Map/SAMPLE2.xml");
            // The handlers read Layer when they build each Record.
            Map.Layer = 2;
            // Initialize must run after Map is set, because it refreshes the map and hands it to
            // the viewer.
            Initialize();
        }

        /// <summary>
        /// Does nothing when no viewer has been created.
        /// </summary>
        public void Close()
        {
            if (_Viewer != null)
            {
                _Viewer.Close();
            }
        }

        /// <summary>
        /// Items is created before the viewer because the viewer takes the list reference; the
        /// viewer is only created if none exists yet.
        /// </summary>
        private void Initialize()
        {
            Map.Refresh();
            Items = new List<Character>();

            // ビューワ初期化
            if (_Viewer == null)
            {
                _Viewer = new Viewer(Map, Items, 0, "");
            }
            _Viewer.Show();
        }

        /// <summary>
        /// Old Items are used first to unhook each previous piece's handler, and only then is the
        /// list cleared and rebuilt from the templates.
        /// </summary>
        private void GetReady(params Character[] items)
        {
            // 既存の参照を削除します
            foreach (var item in Items)
            {
                // A piece is unhooked only when its name is one of Piece1 to Piece5; any other
                // name is skipped.
                switch (item.Name)
                {
                    case "Piece1":
                        if (Piece1 != null)
                            Piece1.PropertyChanged -= Piece1_PropertyChanged;
                        break;
                    case "Piece2":
                        if (Piece2 != null)
                            Piece2.PropertyChanged -= Piece2_PropertyChanged;
                        break;
                    case "Piece3":
                        if (Piece3 != null)
                            Piece3.PropertyChanged -= Piece3_PropertyChanged;
                        break;
                    case "Piece4":
                        if (Piece4 != null)
                            Piece4.PropertyChanged -= Piece4_PropertyChanged;
                        break;
                    case "Piece5":
                        if (Piece5 != null)
                            Piece5.PropertyChanged -= Piece5_PropertyChanged;
                        break;
                    default:
                        break;
                }
            }

            // 一時的にRecord機能を無効にします
            Recorder.Ignore = true;

            Items.Clear();
            foreach (Character item in items)
            {
                // Each template's Name must be one of Piece1 to Piece5, or chara is still null
                // when its members are set below. If two templates share a name, the later one
                // replaces the field and both end up in Items.
                Character chara = null;
                switch (item.Name)
                {
                    case "Piece1":
                        Piece1 = new Character();
                        Piece1.Name = "Piece1";
                        Piece1.PropertyChanged += Piece1_PropertyChanged;
                        chara = Piece1;
                        break;

                    case "Piece2":
                        Piece2 = new Character();
                        Piece2.Name = "Piece2";
                        Piece2.PropertyChanged += Piece2_PropertyChanged;
                        chara = Piece2;
                        break;

                    case "Piece3":
                        Piece3 = new Character();
                        Piece3.Name = "Piece3";
                        Piece3.PropertyChanged += Piece3_PropertyChanged;
                        chara = Piece3;
                        break;

                    case "Piece4":
                        Piece4 = new Character();
                        Piece4.Name = "Piece4";
                        Piece4.PropertyChanged += Piece4_PropertyChanged;
                        chara = Piece4;
                        break;

                    case "Piece5":
                        Piece5 = new Character();
                        Piece5.Name = "Piece5";
                        Piece5.PropertyChanged += Piece5_PropertyChanged;
                        chara = Piece5;
                        break;
                    default:
                        break;
                }
                chara.Map = Map;
                // Direction is always reset to Right rather than copied from the template.
                chara.Direction = DirectionOptions.Right;
                chara.Color = item.Color;
                chara.Shape = item.Shape;
                chara.Size = item.Size;
                chara.Weight = item.Weight;
                chara.Sound = item.Sound;
                chara.Dummy1 = item.Dummy1;
                chara.Dummy2 = item.Dummy2;
                chara.Trace = item.Trace;
                chara.Pocket1 = item.Pocket1;
                chara.Pocket2 = item.Pocket2;
                chara.Pocket3 = item.Pocket3;
                chara.Pocket4 = item.Pocket4;
                chara.Pocket5 = item.Pocket5;

                Items.Add(chara);
            }

            // レコードを再開します
            Recorder.Ignore = false;

            // 座標指定
            foreach (var startPosition in Map.ItemsByStartPosition())
            {
                // Single requires exactly one piece in Items with the start position's name, so
                // every start position on the map needs one matching template. Positions are set
                // after recording resumes, so any PropertyChanged they raise reaches Recorder.
                Character item = (from i in Items where i.Name == startPosition.Name select i).Single();
                item.X = startPosition.X;
                item.Y = startPosition.Y;
            }

            // 設定
            _Viewer.EventMapping();

            // 画面描画
            _Viewer.Draw();
        }

        /// <summary>
        /// The handlers ignore sender and record whatever piece the matching field holds at that
        /// moment.
        /// </summary>
        private void Piece1_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Recorder.Add(new Record(Map.Layer, Piece1, e.PropertyName));
        }
        private void Piece2_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Recorder.Add(new Record(Map.Layer, Piece2, e.PropertyName));
        }
        private void Piece3_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Recorder.Add(new Record(Map.Layer, Piece3, e.PropertyName));
        }
        private void Piece4_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Recorder.Add(new Record(Map.Layer, Piece4, e.PropertyName));
        }
        private void Piece5_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Recorder.Add(new Record(Map.Layer, Piece5, e.PropertyName));
        }

        /// <summary>
        /// GetReady must come first so the pieces exist and are placed; Notify checks their
        /// positions after Execute().
        /// </summary>
        public void Execute(params Character[] characters)
        {
            GetReady(characters);
            Execute();
            Notify();
        }

        /// <summary>
        /// A piece succeeds only when both X and Y match a finish position; for example, a piece at
        /// (3,4) with a finish at (3,4) raises one Succeed. If two finish positions share those
        /// coordinates, it is raised twice.
        /// </summary>
        public void Notify()
        {
            // 成功判定 「座標」が一致するとき
            var equals = from character in Items
                         join finishpoint in Map.ItemsByFinishPosition()
                            on new { character.X, character.Y } equals new { finishpoint.X, finishpoint.Y }
                         select character;

            // 成功イベント
            foreach (var item in equals)
            {
                OnSucceed(new SucceedEventArgs() { Item = item });
            }

        }

        /// <summary> 成功イベント </summary>
        public event EventHandler<SucceedEventArgs> Succeed;
        protected virtual void OnSucceed(SucceedEventArgs e)
        {
            if (Succeed != null) Succeed(this, e);
        }
    }

    /// <summary>
    /// Succeedでアクセス可能なイベント引数
    /// </summary>
    public class SucceedEventArgs : EventArgs
    {
        /// <summary>
        /// The piece whose coordinates matched a finish position.
        /// </summary>
        public Character Item { get; set; }
    }
}

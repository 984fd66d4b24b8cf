using System;
using System.Collections.Generic;
using System.Reflection;
using Diplomatie;
using Microsoft.Xna.Framework;

// MonoGame holds one Game at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Evolvorous.Tests
{
    // The game as Program starts it, played through the calls that UI.checkGamePress makes for a click.
    sealed class Play : IDisposable
    {
        public Game1 _G;
        public Data _D;
        public Monster _M;

        public Play(bool start = true)
        {
            _G = new Game1();
            // Frames are not held to a fixed rate, so RunOneFrame does not wait for the next fixed
            // step.
            _G.IsFixedTimeStep = false;
            _G.FirstInit();
            // _D is read only after one frame has run. Without start the game stays paused on the
            // title.
            _G.RunOneFrame();
            _D = (Data)field("_D", _G);
            _M = _D.getMonster();
            if (start)
            {
                // Leaves the title, then runs one frame unpaused so the first turn is set up.
                _G.setPause(false);
                _G.RunOneFrame();
            }
        }

        // a left click on a beast of yours, then a left click on pos
        public void click(Point from, Point pos)
        {
            _G.getUI().setSelect(from);
            _G.RunOneFrame();
            int num = _D.getMonsterNum(from);
            // getAction gives -1 when the beast can do nothing on pos, and then the second click
            // does nothing.
            if (_D.getAction(num, pos) != -1)
                _D.interact(num, pos);
            // Clears the selection so the next click starts from nothing selected.
            _G.getUI().setSelect(new Point(-1, -1));
            _G.RunOneFrame();
        }

        // puts your first beast on a hex whose six neighbours are free
        public Point placeOwn()
        {
            // Edge hexes have only two or three neighbours, so the scan skips the outer ring.
            for (int x = 1; x < _D.getMapSize().X - 1; x++)
                for (int y = 1; y < _D.getMapSize().Y - 1; y++)
                {
                    Point pos = new Point(x, y);
                    if (_D.isFree(pos) && neighbours(pos).FindAll(_D.isFree).Count == 6)
                    {
                        // The old hex is cleared first so beast 0 is not left listed there.
                        _D.setMonsterNum(_M.getPos(0), -1);
                        _M.setPos(0, pos);
                        return pos;
                    }
                }
            throw new InvalidOperationException("no open hex on this map");
        }

        /// <summary>
        /// Scans the whole map. That gives six hexes inside and fewer at the edges.
        /// </summary>
        public List<Point> neighbours(Point pos)
        {
            List<Point> res = new List<Point>();
            for (int x = 0; x < _D.getMapSize().X; x++)
                for (int y = 0; y < _D.getMapSize().Y; y++)
                    if (_D.areNeighbor(pos, new Point(x, y)))
                        res.Add(new Point(x, y));
            return res;
        }

        // reads, or with a value sets, a private field of the game
        public object field(string name, object owner, object value = null)
        {
            // Only private instance fields are found. For any other name info is null and the next
            // call throws.
            FieldInfo info = owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            // A null value means read, so no field can be set to null through this.
            if (value != null)
                info.SetValue(owner, value);
            return info.GetValue(owner);
        }

        public void Dispose()
        {
            _G.Dispose();
        }
    }
}

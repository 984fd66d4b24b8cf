/*
 * Turns mouse input into game actions once per update. checkControl takes a fresh mouse state,
 * handles clicks against the previous state, then stores the fresh one as the previous. A left
 * click picks one of the player's monsters and a second left click acts with it on the cell under
 * the cursor, while a right click ends the turn. When paused, or once the last turn is reached,
 * any new click unpauses or exits instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;

namespace Diplomatie
{
    class UI
    {
        private Game1 _G;
        private Data _D;
        private MouseState _MouseOld;
        private MouseState _MouseNew;
        private Point _Select;

        public UI(Game1 G, Data D)
        {
            _G = G;
            _D = D;
            _MouseOld = Mouse.GetState();
            _MouseNew = Mouse.GetState();
            _Select = new Point(-1, -1);
        }

        private void checkGamePress()
        {
            Point pos;
            int num;

            if (_G.getPause() == true)
            {
                // While paused, the first new click of either button only unpauses and consumes
                // the frame's input.
                if(checkMouse("B", true, true) || checkMouse("A", true, true))
                    _G.setPause(! _G.getPause());
                return;
            }
            
            // Exit is requested on the final turn, but the rest of this method still runs for the
            // frame.
            if (_D.getTurn() == _D.getMaxTurn())
            {
                if (checkMouse("B", true, true) || checkMouse("A", true, true))
                    _G.Exit();
            }

            if (checkMouse("A", true, true))
            {
                if (_Select.X == -1)
                {
                    pos = _D.getCursorCase();
                    if (pos.X != -1)
                    {
                        num = _D.getMonsterNum(pos);
                        // Only a monster of team 0 can be selected.
                        if (num != -1 && _D.getMonster().getTeam(num) == 0)
                            setSelect(pos);
                    }
                }
                else
                {
                    num = _D.getMonsterNum(_Select);
                    if (num != -1)
                    {
                        Point p = _D.getCursorCase();
                        if (_D.getAction(num, p) != -1)
                            _D.interact(num, p);
                    }
                    // The selection is cleared after a second click whether or not an action took
                    // place.
                    setSelect(new Point(-1, -1));
                }
            }

            if (checkMouse("B", true, true))
            {
                _D.newTurn();
            }
        }
        
        internal void setNewState()
        {
            _MouseNew = Mouse.GetState();
        }

        internal void setOldState()
        {
            _MouseOld = _MouseNew;
        }

        /// <summary>
        /// "A" is the left button, "X" the middle and "B" the right; any other string gives false.
        /// </summary>
        public bool checkMouse(string s, bool press, bool newAction)
        {
            bool New;
            bool Old;
            
            if (s.CompareTo("A") == 0)
            {
                New = (_MouseNew.LeftButton == ButtonState.Pressed);
                Old = (_MouseOld.LeftButton == ButtonState.Pressed);
                return check(press, newAction, New, Old);
            }
            if (s.CompareTo("X") == 0)
            {
                New = (_MouseNew.MiddleButton == ButtonState.Pressed);
                Old = (_MouseOld.MiddleButton == ButtonState.Pressed);
                return check(press, newAction, New, Old);
            }
            if (s.CompareTo("B") == 0)
            {
                New = (_MouseNew.RightButton == ButtonState.Pressed);
                Old = (_MouseOld.RightButton == ButtonState.Pressed);
                return check(press, newAction, New, Old);
            }
            return false;
        }

        /// <summary>
        /// With newAction, it is true only on the frame the state changes to the wanted one. With
        /// press true that is the frame the button goes down; with press false it is the frame it
        /// is released. Without newAction it just compares the current state.
        /// </summary>
        private bool check(bool press, bool newAction, bool New, bool Old)
        {
            if (newAction == true)
            {
                if (press == New && New == (! Old))
                    return true;
            }
            else
            {
                if (press == New)
                    return true;
            }
            return false;
        }

        internal Point getCursor()
        {
            // Divides by Game1's scale to get design coordinates: at 1024x768 the scale is 1.28 ×
            // 1.35 = 1.728, so a pointer at x 864 maps to 500.
            Point Pos = new Point((int)(_MouseNew.X / _G.getScale()), (int)(_MouseNew.Y / _G.getScale()));
            if(_MouseNew.X > _G.getScreenSize().X)
                Pos.X = _G.getScreenSize().X;
            if (_MouseNew.Y > _G.getScreenSize().Y)
                Pos.Y = _G.getScreenSize().Y;
            return Pos;
        }

        internal void checkControl()
        {
            // The new state must be read before the checks and copied to the old one after them,
            // or no click edge would be seen.
            setNewState();

            checkGamePress();
            
            setOldState();
        }

        internal Point getSelect()
        {
            return _Select;
        }

        internal void setSelect(Point pos)
        {
            _Select = pos;
            if (_Select.X != -1)
            {
                // Data gets the selected cell so it can work out distances from it; clearing the
                // selection to -1 skips this and the sound.
                _D.setDistance(_Select);
                int monster = _D.getMonsterNum(_Select);
                if (_D.getMonster().getTeam(monster) == 0)
                    _G.getSound().playSound(3);
            }
        }
    }
}

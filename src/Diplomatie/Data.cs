/*
 * Holds a hexagonal-grid game world and the rules that change it. The constructor sizes an 18 by
 * 14 map and creates the Monster store with a back reference to this object. It then calls reset,
 * which fills terrain, food decorations and 15 monsters, so Monster must exist before reset runs.
 * The per-cell arrays share x,y indexing and are read and written through the accessors. interact
 * performs a move, eat or attack using the _Distance table filled by setDistance; checkEndTurn
 * calls newTurn, which grows plants, runs the AI for non-zero teams and records per-turn
 * statistics.
 */
using Microsoft.Xna.Framework;
using System;

namespace Diplomatie
{
    class Data
    {
        Game1 _G;
        private Random _Random;

        /// <summary>
        /// Map size in cells (18 columns by 14 rows); every per-cell array below is allocated with
        /// these bounds.
        /// </summary>
        private Point _Map;
        /// <summary>
        /// Pixel size of one cell, used by getCaseFromPos and getPosFromCase to convert between
        /// pixels and cells.
        /// </summary>
        private Point _Case;
        /// <summary>
        /// Per-cell terrain: X is the ground kind (0 to 4), and a non-zero Y makes the cell not
        /// free in isFree.
        /// </summary>
        private Point[,] _Ground;
        /// <summary>
        /// Per-cell decoration: X is its kind, or -1 for none; Y is the remaining amount that eat
        /// consumes.
        /// </summary>
        private Point[,] _Deco;
        /// <summary>
        /// Index of the monster standing on each cell, or -1 when empty.
        /// </summary>
        private int[,] _MonsterNum;
        private bool[,] _Visible;
        /// <summary>
        /// Step distances from the last setDistance source, -1 where unreached.
        /// </summary>
        private int[,] _Distance;
        private int _Turn = 0;
        private int _MaxTurn = 50;
        private Monster _Monster;

        // statistics
        public int[] _ResBig;
        /// <summary>
        /// Statistics indexed by turn number: slot 0 holds the start values and newTurn fills slots
        /// 1 to _MaxTurn, hence the length of _MaxTurn + 1.
        /// </summary>
        public int[] _ResSmall;
        public float[] _Strengh;
        public int[] _Food;
        public int[] _Team;

        public Data(Game1 G)
        {
            _G = G;
            _Random = new Random();
            _Map = new Point(18, 14);
            _Case = new Point(32, 24);
            _Monster = new Monster(G, this);
            // reset calls addMonster, which needs _Monster, so it must come after the Monster is
            // created.
            reset();
            _ResBig = new int[getMaxTurn() + 1];
            _ResSmall = new int[getMaxTurn() + 1];
            _Strengh = new float[getMaxTurn() + 1];
            _Food = new int[getMaxTurn() + 1];
            _Team = new int[getMaxTurn() + 1];
            _ResBig[0] = 0;
            _ResSmall[0] = 0;
            _Strengh[0] = 0;
            _Food[0] = 0;
            _Team[0] = 1;
        }

        public void reset()
        {
            _Ground = new Point[_Map.X, _Map.Y];
            _Deco = new Point[_Map.X, _Map.Y];
            _MonsterNum = new int[_Map.X, _Map.Y];
            _Visible = new bool[_Map.X, _Map.Y];
            _Distance = new int[_Map.X, _Map.Y];
            // An argument other than 0 selects the random-blob terrain branch of generateGround.
            generateGround(-1);
            for (int x = 0; x < _Map.X; x++)
            {
                for (int y = 0; y < _Map.Y; y++)
                {
                    _Deco[x, y] = new Point(-1, -1);
                    _MonsterNum[x, y] = -1;
                    _Visible[x, y] = false;
                    // At this point a cell's own deco and monster slots were just cleared, so only
                    // a non-zero ground Y makes it non-free; starting decorations are therefore
                    // placed only on those cells.
                    if (!isFree(new Point(x, y)))
                    {
                        // Out of 20: values 0-3 (20%) copy the ground kind, 4-5 (10%) use kind 5,
                        // and the remaining 70% leave the cell bare; any decoration gets an amount
                        // of 5 to 9.
                        int val = _Random.Next(20);
                        if (val < 4)
                            _Deco[x, y].X = _Ground[x, y].X;
                        else if (val < 6)
                            _Deco[x, y].X = 5;
                        else
                            _Deco[x, y].X = -1;
                        if (_Deco[x, y].X != -1)
                            _Deco[x, y].Y = 5 + _Random.Next(5);
                    }
                }
            }
            for (int i = 0; i < 15; i++)
            {
                addMonster();
            }
        }

        private void generateGround(int num)
        {
            for (int x = 0; x < _Map.X; x++)
            {
                for (int y = 0; y < _Map.Y; y++)
                {
                    _Ground[x, y] = new Point(0, 0);
                    // Values 1 to 3 out of 25 give a non-zero Y (12% of cells), which later makes
                    // the cell non-free.
                    int val = _Random.Next(25);
                    if (val < 4)
                        _Ground[x, y].Y = val;
                    else
                        _Ground[x, y].Y = 0;
                }
            }
            // With 0, the four corner triangles get fixed kinds; later tests overwrite earlier
            // ones and reset Y to 0. For example, x - y >= 9 gives kind 4.
            if (num == 0)
            {
                for (int x = 0; x < _Map.X; x++)
                {
                    for (int y = 0; y < _Map.Y; y++)
                    {
                        if (x + y < 9)
                            _Ground[x, y] = new Point(2, 0);
                        if (x + y > 25)
                            _Ground[x, y] = new Point(1, 0);
                        if (18 - x + y <= 9)
                            _Ground[x, y] = new Point(4, 0);
                        if (x + (18 - y) <= 9)
                            _Ground[x, y] = new Point(3, 0);
                    }
                }
            }
            else
            {
                // Seeds one blob for each kind 1 to 4, each started on a cell still at kind 0.
                for (int i = 1; i < 5; i++)
                {
                    Point pos = getRandomPos();
                    while (getGround(pos).X != 0)
                    {
                        pos = getRandomPos();
                    }
                    setGroundArea(pos, i, 6);
                }
            }
        }

        /// <summary>
        /// Recursive spread: a cell is painted with probability dist/5, so at dist 5 or 6 always
        /// and at dist 1 one time in five. Already painted cells are overwritten half the time, and
        /// cells are reached repeatedly through different paths.
        /// </summary>
        private void setGroundArea(Point pos, int kind, int dist)
        {
            if (_Random.Next(5) < dist)
            {
                if (_Ground[pos.X, pos.Y].X == 0)
                    _Ground[pos.X, pos.Y].X = kind;
                else if (_Random.Next(2) == 0)
                    _Ground[pos.X, pos.Y].X = kind;
            }
            // Each call branches into up to six neighbours, so dist 6 makes up to 1+6+...+6^6
            // calls.
            if (dist > 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    Point cur = getVoisin(pos, i);
                    if (cur.X != -1)
                        setGroundArea(cur, kind, dist - 1);
                }
            }
        }

        private void addMonster()
        {
            Point pos = getRandomPos();
            // Keeps drawing random cells until one is free and on ground kind 0.
            while (!isFree(pos) || getGround(pos).X != 0)
            {
                pos = getRandomPos();
            }
            int type = _Random.Next(4);
            _Monster.createMonster(pos, type);
        }

        /// <summary>
        /// Marks every cell within dist hex steps of pos as visible, recursing through getVoisin.
        /// </summary>
        public void clearFog(Point pos, int dist)
        {
            _Visible[pos.X, pos.Y] = true;
            if (dist > 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    Point cur = getVoisin(pos, i);
                    if (cur.X != -1)
                        clearFog(cur, dist - 1);
                }
            }
        }

        /// <summary>
        /// Offset hex neighbours where even rows sit half a cell to the right (see getPosFromCase):
        /// directions 0/1 are upper left/right, 2/3 left/right, 4/5 lower left/right. For example,
        /// from (3,2) direction 0 is (3,1), but from (3,3) it is (2,2). Off-map results become
        /// (-1,-1).
        /// </summary>
        private Point getVoisin(Point pos, int dir)
        {
            Point res = new Point(-1, -1);
            if (dir == 0)
            {
                if (pos.Y % 2 == 0)
                    res = new Point(pos.X, pos.Y - 1);
                else
                    res = new Point(pos.X - 1, pos.Y - 1);
            }
            if (dir == 1)
            {
                if (pos.Y % 2 == 0)
                    res = new Point(pos.X + 1, pos.Y - 1);
                else
                    res = new Point(pos.X, pos.Y - 1);
            }
            if (dir == 2)
                res = new Point(pos.X - 1, pos.Y);
            if (dir == 3)
                res = new Point(pos.X + 1, pos.Y);
            if (dir == 4)
            {
                if (pos.Y % 2 == 0)
                    res = new Point(pos.X, pos.Y + 1);
                else
                    res = new Point(pos.X - 1, pos.Y + 1);
            }
            if (dir == 5)
            {
                if (pos.Y % 2 == 0)
                    res = new Point(pos.X + 1, pos.Y + 1);
                else
                    res = new Point(pos.X, pos.Y + 1);
            }
            if (res.X < 0 || res.Y < 0 || res.X >= _Map.X || res.Y >= _Map.Y)
                return new Point(-1, -1);
            return res;
        }

        /// <summary>
        /// A cell is free only with no decoration, no monster and a ground Y of 0.
        /// </summary>
        public bool isFree(Point pos)
        {
            if (_Deco[pos.X, pos.Y].X != -1)
                return false;
            if (_MonsterNum[pos.X, pos.Y] != -1)
                return false;
            if (_Ground[pos.X, pos.Y].Y != 0)
                return false;
            return true;
        }

        private Point getRandomPos()
        {
            return new Point(_Random.Next(_Map.X), _Random.Next(_Map.Y));
        }

        internal Random getRandom()
        {
            return _Random;
        }

        internal Point getMapSize()
        {
            return _Map;
        }

        internal Point getCaseSize()
        {
            return _Case;
        }

        internal Point getCursorCase()
        {
            Point pos = _G.getUI().getCursor();
            // _G._Start is subtracted to turn the cursor's screen Y into map-relative pixels.
            return getCaseFromPos(new Point(pos.X, pos.Y - _G._Start));
        }

        internal Point getCaseFromPos(Point pos)
        {
            int x = 0;
            // Rows start _Case.Y/6 = 4 pixels down, and even rows are shifted right by half a
            // cell. For example, pixel (50,30) gives y = 26/24 = 1 (odd), so x = 50/32 = 1.
            // Integer division truncates toward zero, so pixels just left of an even row's first
            // cell still map to column 0.
            int y = (pos.Y - _Case.Y / 6) / _Case.Y;
            if (y % 2 == 1)
                x = pos.X / _Case.X;
            else
                x = (pos.X - _Case.X / 2) / _Case.X;
            if (x < 0 || y < 0 || x >= _Map.X || y >= _Map.Y)
                return new Point(-1, -1);
            return new Point(x, y);
        }

        internal Point getPosFromCase(Point casePos)
        {
            // Inverse of getCaseFromPos: cell (1,1) gives pixel (32,28), which maps back to (1,1).
            Point pos = new Point(casePos.X * _Case.X, casePos.Y * _Case.Y + _Case.Y / 6);
            if (casePos.Y % 2 == 0)
                pos.X += _Case.X / 2;
            return pos;
        }

        internal Point getGround(Point pos)
        {
            return _Ground[pos.X, pos.Y];
        }

        internal Point getDeco(Point pos)
        {
            return _Deco[pos.X, pos.Y];
        }

        internal int getMonsterNum(Point pos)
        {
            return _MonsterNum[pos.X, pos.Y];
        }

        internal Monster getMonster()
        {
            return _Monster;
        }

        internal bool isVisible(Point pos)
        {
            // Everything is shown when the cell was revealed, fog is off, team 0's food ratio is
            // negative, or the last turn has been reached.
            if (_Visible[pos.X, pos.Y] || !_G._Fog || _Monster.getFoodRatio(0) < 0 || getTurn() == getMaxTurn())
                return true;
            return false;
        }

        /// <summary>
        /// Does nothing without remaining moves. getAction picks the action from the _Distance
        /// table, so setDistance must have been run from this monster's position. A move costs its
        /// distance, eat or attack costs 1 and needs an adjacent target, and anything else costs 0.
        /// </summary>
        internal void interact(int num, Point pos)
        {
            Point from = _Monster.getPos(num);
            if (_Monster.getMoveNb(num) > 0)
            {
                int move = 0;
                int action = getAction(num, pos);
                if (action == 0)
                    move = this.move(num, pos);
                else
                {
                    if (areNeighbor(from, pos) && (action == 1 || action == 2))
                    {
                        move = 1;
                        if (action == 1)
                            eat(num, pos);
                        if (action == 2)
                            attack(num, pos);
                    }
                }
                _Monster.useMove(num, move);
            }
        }

        /// <summary>
        /// Counts living team-0 monsters and those with moves left. A new turn starts when none
        /// have moves, except when team 0 has no living monsters and num is not 0.
        /// </summary>
        public void checkEndTurn(int num)
        {
            int count = 0;
            int played = 0;
            for (int i = 0; i < _Monster.getMax(); i++)
            {
                if (_Monster.isAlive(i) && _Monster.getTeam(i) == 0)
                {
                    played++;
                    if (_Monster.getMoveNb(i) > 0)
                        count++;
                }
            }
            if (!(played == 0 && num != 0))
                if (count == 0)
                    newTurn();
        }

        private void attack(int num, Point pos)
        {
            int cur = _MonsterNum[pos.X, pos.Y];
            float str = _Monster.getStr(num);
            // Damage is strength + 1, applied as a negative HP change; for example, strength 2
            // removes 3 HP.
            float val = (str + 1) * -1;
            _Monster.changeHP(cur, val);
            // Feedback is shown unless both sides belong to non-zero teams.
            if (!(_Monster.getTeam(num) != 0 && _Monster.getTeam(cur) != 0))
            {
                _Monster.addDamage(cur, val);
                _G.getSound().playSound(0);
            }
            _Monster.addAttackXP(num);
        }

        private void eat(int num, Point pos)
        {
            int type = 0;
            // Kinds above 4 (kind 5) count as food type 1, the rest as type 0, matching
            // tryNearbyAction.
            if (_Deco[pos.X, pos.Y].X > 4)
                type = 1;
            // For example, getEat 2 gives val 3: the amount drops by 3 and the eater gains 3 HP;
            // an amount at or below 0 removes the decoration.
            float val = _Monster.getEat(num, type) + 1;
            _Deco[pos.X, pos.Y].Y -= (int)val;
            _Monster.changeHP(num, val);
            if (_Monster.getTeam(num) == 0)
            {
                _Monster.addDamage(num, val);
                _G.getSound().playSound(1);
            }
            if (_Deco[pos.X, pos.Y].Y <= 0)
                _Deco[pos.X, pos.Y] = new Point(-1, -1);
            _Monster.addFoodXP(num, type);
        }

        private int move(int num, Point pos)
        {
            Point from = _Monster.getPos(num);
            // The cost is read from the distance table before the old cell is cleared and the
            // position changes.
            int dist = getDistance(pos);
            setMonsterNum(from, -1);
            _Monster.setPos(num, pos);
            _Monster.addMoveXP(num);
            if (_Monster.getTeam(num) == 0)
                _G.getSound().playSound(3);
            return dist;
        }

        internal bool areNeighbor(Point pos, Point pos2)
        {
            for (int i = 0; i < 6; i++)
            {
                Point res = getVoisin(pos, i);
                if (pos2 == res)
                    return true;
            }
            return false;
        }

        internal void resetFog()
        {
            for (int x = 0; x < _Map.X; x++)
            {
                for (int y = 0; y < _Map.Y; y++)
                {
                    _Visible[x, y] = false;
                }
            }
        }

        internal void setMonsterNum(Point pos, int val)
        {
            _MonsterNum[pos.X, pos.Y] = val;
        }

        /// <summary>
        /// Returns the first free neighbour in direction order 0 to 5, or (-1,-1).
        /// </summary>
        internal Point getFreeNeighbor(Point pos)
        {
            for (int i = 0; i < 6; i++)
            {
                Point res = getVoisin(pos, i);
                if (res.X != -1 && isFree(res))
                    return res;
            }
            return new Point(-1, -1);
        }

        /// <summary>
        /// Does nothing once _MaxTurn is reached. The AI runs before _Turn increments, so
        /// statistics are written to the new turn's slot; while team 0's food ratio is negative,
        /// the first two statistics are recorded as 0.
        /// </summary>
        public void newTurn()
        {
            if (getTurn() < getMaxTurn())
            {
                growPlant();
                launchAI();
                resetFog();
                _Turn++;
                _Monster.newTurn();
                float ratio = _Monster.getFoodRatio(0);
                if (ratio >= 0)
                {
                    _ResBig[getTurn()] = (int)_Monster.getTeamCarac(0, 8);
                    _ResSmall[getTurn()] = (int)_Monster.getTeamCarac(0, 9);
                    _Strengh[getTurn()] = _Monster.getTeamCarac(0, 1);
                    _Food[getTurn()] = _Monster.getBestFood(0);
                    _Team[getTurn()] = _Monster.getTeamSize(0);
                }
                else
                {
                    _ResBig[getTurn()] = 0;
                    _ResSmall[getTurn()] = 0;
                    _Strengh[getTurn()] = _Monster.getTeamCarac(0, 1);
                    _Food[getTurn()] = _Monster.getBestFood(0);
                    _Team[getTurn()] = _Monster.getTeamSize(0);
                }
            }
        }

        private void growPlant()
        {
            for (int i = 0; i < 2; i++)
            {
                Point pos = getRandomPos();
                // A free cell always has deco X of -1, so the first branch runs: -1 + ground + 1
                // gives the ground kind. From the (-1,-1) empty marker, the amount becomes 4 to 8.
                if (isFree(pos))
                {
                    if (_Deco[pos.X, pos.Y].X == -1)
                    {
                        _Deco[pos.X, pos.Y].X += _Ground[pos.X, pos.Y].X + 1;
                        _Deco[pos.X, pos.Y].Y += 5 + _Random.Next(5);
                    }
                    else
                    {
                        _Deco[pos.X, pos.Y].Y += 5 + _Random.Next(5);
                    }
                }
            }
        }

        public int getDistance(Point pos)
        {
            return _Distance[pos.X, pos.Y];
        }

        /// <summary>
        /// Breadth-first search over hex neighbours from from. Distances are nondecreasing in queue
        /// order, so the loop can stop at the first entry at distance 5. Only cells at distance 0
        /// to 4 are written; the rest stay -1.
        /// </summary>
        internal void setDistance(Point from)
        {
            for (int x = 0; x < _Map.X; x++)
            {
                for (int y = 0; y < _Map.Y; y++)
                {
                    _Distance[x, y] = -1;
                }
            }
            Point[] pos = new Point[1000];
            int[] dist = new int[1000];
            int m = 0;
            int n = 1;
            pos[0] = from;
            dist[0] = 0;
            while (dist[m] < 5 && m != n)
            {
                _Distance[pos[m].X, pos[m].Y] = dist[m];
                for (int i = 0; i < 6; i++)
                {
                    Point next = getVoisin(pos[m], i);
                    if (next.X != -1)
                    {
                        bool ok = false;
                        // Checks every cell ever queued, not only pending ones, so each cell is
                        // queued once and the queue never exceeds the 252 map cells.
                        for (int j = 0; j < n; j++)
                        {
                            if (pos[j] == next)
                                ok = true;
                        }
                        if (!ok)
                        {
                            pos[n] = next;
                            dist[n] = dist[m] + 1;
                            n++;
                        }
                    }
                }
                m++;
            }
        }

        /// <summary>
        /// Returns 0 for a move to a free cell, 1 to eat a decoration, 2 for a monster, and -1 when
        /// out of range or blocked by ground with neither.
        /// </summary>
        internal int getAction(int num, Point pos)
        {
            if (pos.X != -1 && getDistance(pos) != -1 && getDistance(pos) <= getMonster().getMoveNb(num))
            {
                if (isFree(pos))
                    return 0;
                if (_Deco[pos.X, pos.Y].X != -1)
                    return 1;
                if (_MonsterNum[pos.X, pos.Y] != -1)
                    return 2;
            }
            return -1;
        }

        private void launchAI()
        {
            for (int i = 0; i < _Monster.getMax(); i++)
            {
                if (_Monster.isAlive(i) && _Monster.getTeam(i) != 0)
                    launchAI(i);
            }
            // Each AI monster is selected while it acts; the selection is cleared afterwards.
            _G.getUI().setSelect(new Point(-1, -1));
        }

        private void launchAI(int num)
        {
            _G.getUI().setSelect(_Monster.getPos(num));
            tryNearbyAction(num);
        }

        /// <summary>
        /// Takes getCarac(num,2)+2 attempts and re-reads the position each time, since an attempt
        /// may move the monster. Each attempt builds a list of neighbouring targets in which a
        /// target appears once per unit of weight, then picks uniformly from it.
        /// </summary>
        private void tryNearbyAction(int num)
        {
            for (int i = 0; i < _Monster.getCarac(num, 2) + 2; i++)
            {
                Point pos = _Monster.getPos(num);
                int team = _Monster.getTeam(num);
                float friendLevel = 0;
                float ennemiLevel = 0;
                int count = 0;
                Point[] closePos = new Point[100];
                for (int c = 0; c < 6; c++)
                {
                    Point res = getVoisin(pos, c);
                    if (res.X != -1)
                    {
                        if (_Deco[res.X,res.Y].X != -1)
                        {
                            if (_Deco[res.X, res.Y].X < 5)
                            {
                                for (int l = 0; l < _Monster.getEat(num, 0) + 1; l++)
                                {
                                    closePos[count] = res;
                                    count++;
                                }
                            }
                            else
                            {
                                for (int l = 0; l < _Monster.getEat(num, 1) + 1; l++)
                                {
                                    closePos[count] = res;
                                    count++;
                                }
                            }
                        }
                        else
                        {
                            if (_MonsterNum[res.X, res.Y] != -1)
                            {
                                int enni = _MonsterNum[res.X, res.Y];
                                // An opposing monster becomes a target only when carac 3 exceeds
                                // 3, weighted (carac 1 + 1) * (best food + 1); otherwise it adds
                                // to ennemiLevel. The divisions are integer: carac 3 of 5 against
                                // carac 1 of 2 adds 5/3 = 1.
                                if (_Monster.getTeam(num) != _Monster.getTeam(enni) && _Monster.getCarac(num, 3) > 3)
                                {
                                    friendLevel += _Monster.getCarac(num, 3) / (_Monster.getCarac(enni, 1) + 1);
                                    int food = _Monster.getBestFood(num);
                                    int weight = (_Monster.getCarac(num, 1) + 1) * (food + 1);
                                    for (int l = 0; l < weight; l++)
                                    {
                                        closePos[count] = res;
                                        count++;
                                    }
                                }
                                else
                                    ennemiLevel += _Monster.getCarac(enni, 3) / (_Monster.getCarac(num, 1) + 1);
                            }
                        }
                    }
                }
                bool ok = false;
                // When count is 0 and the random move fails, Next(0) returns 0 and closePos[0] is
                // the default (0,0), so interact is tried there and getAction's range check
                // decides the outcome.
                if (friendLevel > ennemiLevel || count == 0)
                    ok = randomMove(num);
                if (!ok)
                {
                    int index = _Random.Next(count);
                    interact(num, closePos[index]);
                }
            }
        }

        /// <summary>
        /// Draws up to 100 random directions and calls interact on the first free neighbour; it
        /// returns true once interact is called, even if no move follows.
        /// </summary>
        private bool randomMove(int num)
        {
            int count = 0;
            bool ok = false;
            Point pos = _Monster.getPos(num);
            while (count < 100 && !ok)
            {
                int dir = _Random.Next(6);
                Point res = getVoisin(pos, dir);
                if (res.X != -1 && isFree(res))
                {
                    interact(num, res);
                    ok = true;
                }
                count++;
            }
            return ok;
        }

        /// <summary>
        /// Scans pos's neighbours in direction order: it returns the first where getAction gives 0,
        /// or pos itself if a neighbour reached first is the monster's own cell.
        /// </summary>
        private Point canGo(int num, Point pos)
        {
            for (int i = 0; i < 6; i++)
            {
                Point res = getVoisin(pos, i);
                if (res.X != -1 && getAction(num, res) == 0)
                    return res;
                if (res == _Monster.getPos(num))
                    return pos;
            }
            return new Point(-1, -1);
        }

        internal void setDeco(Point pos, Point val)
        {
            _Deco[pos.X, pos.Y] = val;
        }

        internal void checkDamage()
        {
            for (int i = 0; i < _Monster.getMax(); i++)
            {
                // The damage marker's Y is compared with _G.getTime(), and the marker resets to
                // (-1,-1) once more than one time unit has passed.
                if (_Monster.getDamage(i).Y + 1 < _G.getTime())
                    _Monster.setDamage(i, new Vector2(-1, -1));
            }
        }

        internal int getTurn()
        {
            return _Turn;
        }

        public int getMaxTurn()
        {
            return _MaxTurn;
        }
    }
}

/*
 * Keeps every creature of the game in parallel arrays indexed by a slot number from 0 to 499,
 * where an HP of -1 marks a free slot. Monsters are placed through setPos, which registers the
 * slot in Data's map and clears fog around team 0. newTurn charges each living monster HP based on
 * its resistance to its ground, and changeHP turns a full HP bar into a clone and an empty one
 * into a freed slot with a corpse decoration. The XP methods shift one stat up and others down,
 * then copy the new values to every living teammate, so any member can stand for its team in
 * getFoodRatio and getTeamCarac.
 */
using Microsoft.Xna.Framework;

namespace Diplomatie
{
    class Monster
    {
        private Game1 _G;
        private Data _D;
        /// <summary>
        /// Four resistances per slot; the ground kind g (1 to 4) reported by Data reads column g-1.
        /// </summary>
        private float[,] _Res;
        private float[] _STR;
        private float[] _DEX;
        private float[,] _Food;
        private float[] _HP;
        private Point[] _Pos;
        private int[] _Move;
        private int[] _Team;
        /// <summary>
        /// X holds the last damage amount and Y the getTime value when it was recorded; (-1, -1)
        /// means none.
        /// </summary>
        private Vector2[] _Damage;
        private int _Max = 500;
        
        public Monster(Game1 G, Data D)
        {
            _G = G;
            _D = D;
            reset();
        }

        internal void reset()
        {
            _Res = new float[_Max, 4];
            _STR = new float[_Max];
            _DEX = new float[_Max];
            _Food = new float[_Max, 2];
            _HP = new float[_Max];
            _Move = new int[_Max];
            _Team = new int[_Max];
            _Pos = new Point[_Max];
            _Damage = new Vector2[_Max];
            // Free slots start at HP -1, which is what addMonster scans for.
            for (int i = 0; i < _Max; i++)
            {
                _Pos[i] = new Point(-1, -1);
                _STR[i] = 1;
                _DEX[i] = 1;
                _HP[i] = -1;
                _Move[i] = -1;
                _Team[i] = -1;
                _Damage[i] = new Vector2(-1, -1);
                for (int j = 0; j < 4; j++)
                    _Res[i, j] = 0;
            }
        }

        internal void reset(int num)
        {
            // The old cell's map entry must be cleared before the position is overwritten, or the
            // map would keep pointing at a freed slot.
            if (_Pos[num].X != -1)
                _D.setMonsterNum(_Pos[num], -1);
            _Pos[num] = new Point(-1, -1);
            _HP[num] = -1;
            _STR[num] = 1;
            _DEX[num] = 1;
            _Food[num,0] = -1;
            _Food[num,1] = -1;
            _Move[num] = -1;
            _Team[num] = -1;
            _Damage[num] = new Vector2(-1, -1);
            for (int j = 0; j < 4; j++)
                _Res[num, j] = 0;
        }

        internal int addMonster(Point pos, float res0, float res1,
            float res2, float res3, float str, float dex, int team, float food0, float food1)
        {
            // Takes the first slot whose HP is exactly -1; a slot emptied by reset(num) qualifies
            // again.
            int num = 0;
            while(_HP[num] != -1)
                num++;
            
            _Res[num, 0] = res0;
            _Res[num, 1] = res1;
            _Res[num, 2] = res2;
            _Res[num, 3] = res3;
            _STR[num] = str;
            _DEX[num] = dex;
            _HP[num] = 5;
            _Food[num, 0] = food0;
            _Food[num, 1] = food1;
            // Move points are the truncated DEX plus 2, so a DEX of 1.7 gives 3.
            _Move[num] = (int)(dex + 2);
            // A team of -1 means a new team whose id is the slot number itself.
            if (team != -1)
                _Team[num] = team;
            else
                _Team[num] = num;
            setPos(num, pos);
            return num;
        }

        internal int getCarac(int num, int kind)
        {
            if (kind == 0)
            {
                return getBestResistance(num);
            }
            if (kind == 1)
            {
                return (int)_STR[num];
            }
            if (kind == 2)
            {
                return (int)_DEX[num];
            }
            if (kind == 3)
            {
                return (int)_HP[num];
            }
            return 0;
        }

        /// <summary>
        /// Returns the 0-based index of the strictly largest positive resistance, keeping the first
        /// on ties, or -1 when all four are 0.
        /// </summary>
        private int getBestResistance(int num)
        {
            float best = 0;
            int bestInd = -1;
            for(int i = 0; i < 4; i++)
                if (_Res[num, i] > best)
                {
                    best = _Res[num, i];
                    bestInd = i;
                }
            
            return bestInd;
        }

        internal int createMonster(Point pos, int resistance)
        {
            // All stats, food and resistances start at 0, so the monster gets 2 move points and
            // its own slot as team.
            return addMonster(pos, 0, 0, 0, 0, 0, 0, -1, 0, 0);
        }

        internal Point getPos(int num)
        {
            return _Pos[num];
        }

        internal void setPos(int num, Point pos)
        {
            _Pos[num] = pos;
            _D.setMonsterNum(pos, num);

            if(_Team[num] == 0)
                _D.clearFog(pos, (int)(_DEX[num] + 2));
        }

        internal void changeHP(int num, float val)
        {
            _HP[num] += val;
            Point Free;
            // At 12 HP a monster splits: a copy with the same stats, food and team goes to a free
            // neighbouring cell with 5 HP, and the parent keeps 7. With no free neighbour it just
            // stays capped at 12.
            if (_HP[num] >= 12)
            {
                _HP[num] = 12;
                Free = _D.getFreeNeighbor(_Pos[num]);
                if (Free.X != -1)
                {
                    addMonster(Free, _Res[num, 0], _Res[num, 1], _Res[num, 2], _Res[num, 3], 
                        _STR[num], _DEX[num], _Team[num], _Food[num,0], _Food[num,1]);
                    _HP[num] -= 5;
                    if (_Team[num] == 0)
                        _G.getSound().playSound(2);
                }
            }
            // Dying frees the slot and leaves a decoration whose second coordinate is 5 to 9 at
            // the cell where the monster stood.
            if (_HP[num] <= 0)
            {
                Point Dead = _Pos[num];
                reset(num);
                _D.setDeco(Dead, new Point(5, 5 + _D.getRandom().Next(5)));
            }
        }

        internal void newTurn()
        {
            for (int i = 0; i < _Max; i++)
                if (isAlive(i))
                {
                    Point ground = _D.getGround(_Pos[i]);
                    float val = 1;
                    // Ground kind 0 counts as a resistance of 1; any other kind reads the matching
                    // resistance and trains it.
                    if (ground.X != 0)
                    {
                        val = _Res[i, ground.X - 1];
                        addResXP(i, ground.X - 1);
                    }
                    // HP changes by resistance minus 2: resistance 2 costs nothing, 1 costs 1 HP,
                    // 0 costs 2.
                    float outOfRange = -(2-val);
                    changeHP(i, outOfRange);
                    if (getTeam(i) == 0)
                        addDamage(i, outOfRange);

                    // Move points are refilled only here, after useMove spent them during the
                    // turn.
                    _Move[i] = (int)(_DEX[i] + 2);

                    if (_Team[i] == 0)
                        _D.clearFog(_Pos[i], (int)(_DEX[i] + 2));
                }
        }

        internal int getMoveNb(int num)
        {
            return _Move[num];
        }

        internal void useMove(int num, int dist)
        {
            _Move[num] -= dist;
        }

        internal int getMax()
        {
            return _Max;
        }

        internal bool isAlive(int num)
        {
            if (_HP[num] <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Counts only living slots, so it is the divisor that shares each XP gain across the team.
        /// </summary>
        internal int getTeamSize(int num)
        {
            int size = 0;
            for(int i = 0; i < _Max; i++)
                if (isAlive(i) && _Team[i] == num)
                    size++;
            return size;
        }

        private void setTeamRes(int num, float res0, float res1, float res2, float res3)
        {
            for (int i = 0; i < _Max; i++)
                if (isAlive(i) && _Team[i] == num)
                {
                    _Res[i, 0] = res0;
                    _Res[i, 1] = res1;
                    _Res[i, 2] = res2;
                    _Res[i, 3] = res3;
                }
        }

        private void setTeamFood(int num, float food0, float food1)
        {
            for (int i = 0; i < _Max; i++)
                if (isAlive(i) && _Team[i] == num)
                {
                    _Food[i, 0] = food0;
                    _Food[i, 1] = food1;
                }
        }

        private void setTeamCarac(int num, float str, float dex)
        {
            for (int i = 0; i < _Max; i++)
                if (isAlive(i) && _Team[i] == num)
                {
                    _STR[i] = str;
                    _DEX[i] = dex;
                }
        }

        internal int getTeam(int num)
        {
            return _Team[num];
        }

        internal float getEat(int num, int kind)
        {
            return _Food[num, kind];
        }

        internal float getStr(int num)
        {
            return _STR[num];
        }

        /// <summary>
        /// Gain is 0.1 split over the team, e.g. 0.025 for four members; the trained food value
        /// rises to at most 2 and the other falls to no less than 0, then both are copied to every
        /// living teammate.
        /// </summary>
        internal void addFoodXP(int num, int kind)
        {
            float xp = 0.1f / getTeamSize(_Team[num]);
            _Food[num, kind] += xp;
            if (_Food[num, kind] > 2)
                _Food[num, kind] = 2;
            _Food[num, 1 - kind] -= xp;
            if (_Food[num, 1 - kind] < 0)
                _Food[num, 1 - kind] = 0;
            setTeamFood(_Team[num], _Food[num, 0], _Food[num, 1]);
        }

        /// <summary>
        /// DEX rises by the gain up to 2 while STR falls by half the gain down to 0, and the pair
        /// is copied to the whole team.
        /// </summary>
        internal void addMoveXP(int num)
        {
            float xp = 0.1f / getTeamSize(_Team[num]);
            _DEX[num] += xp;
            if (_DEX[num] > 2)
                _DEX[num] = 2;
            _STR[num] -= xp / 2;
            if (_STR[num] < 0)
                _STR[num] = 0;
            setTeamCarac(_Team[num], _STR[num], _DEX[num]);
        }

        /// <summary>
        /// Mirror of addMoveXP: STR gains, DEX loses half as much.
        /// </summary>
        internal void addAttackXP(int num)
        {
            float xp = 0.1f / getTeamSize(_Team[num]);
            _STR[num] += xp;
            if (_STR[num] > 2)
                _STR[num] = 2;
            _DEX[num] -= xp / 2;
            if (_DEX[num] < 0)
                _DEX[num] = 0;
            setTeamCarac(_Team[num], _STR[num], _DEX[num]);
        }

        /// <summary>
        /// The trained resistance rises up to 2 and each of the other three drops by half the gain,
        /// floored at 0, before the team is synced.
        /// </summary>
        private void addResXP(int num, int kind)
        {
            float xp = 0.1f / getTeamSize(_Team[num]);
            _Res[num, kind] += xp;
            if (_Res[num, kind] > 2)
                _Res[num, kind] = 2;
            for(int i = 0; i < 4; i++)
                if (i != kind)
                {
                    _Res[num, i] -= xp / 2;
                    if (_Res[num, i] < 0)
                        _Res[num, i] = 0;
                }
            setTeamRes(_Team[num], _Res[num, 0], _Res[num, 1], _Res[num, 2], _Res[num, 3]);
        }

        /// <summary>
        /// Returns the 1-based index of the highest resistance that is at least 1, or 0 if none
        /// reaches 1.
        /// </summary>
        internal int getBigRes(int num)
        {
            float bestVal = 0;
            int bestInd = 0;
            for (int i = 0; i < 4; i++)
            {
                if (_Res[num, i] > bestVal && _Res[num, i] >= 1)
                {
                    bestVal = _Res[num, i];
                    bestInd = i + 1;
                }
            }
            return bestInd;
        }

        /// <summary>
        /// Tracks the best and second-best resistances as 1-based indexes. If the best is between
        /// 0.5 and 1 it is returned; otherwise the second-best is returned, falling back to
        /// getBigRes when there is none. For [1.5, 0.8, 0, 0] the best is slot 1 and the result is
        /// 2.
        /// </summary>
        internal int getSmallRes(int num)
        {
            float bestVal = 0;
            int bestInd = 0;
            float resVal = 0;
            int resInd = 0;
            for (int i = 0; i < 4; i++)
            {
                if (_Res[num, i] > resVal)
                {
                    if (_Res[num, i] > bestVal)
                    {
                        if (bestInd == -1)
                        {
                            resVal = _Res[num, i];
                            resInd = i + 1;
                        }
                        else
                        {
                            resVal = bestVal;
                            resInd = bestInd;
                        }
                        bestVal = _Res[num, i];
                        bestInd = i + 1;
                    }
                    else
                    {
                        resVal = _Res[num, i];
                        resInd = i + 1;
                    }
                }
            }
            if (bestVal < 1 && bestVal > 0.5f)
                return bestInd;
            if (resInd == 0)
                return getBigRes(num);
            return resInd;
        }

        internal int getBestFood(int num)
        {
            // Ties favour food kind 0.
            if (_Food[num, 0] >= _Food[num, 1])
                return 0;
            else
                return 1;
        }

        internal void addDamage(int num, float val)
        {
            // Truncates to two decimals toward zero, so -1.2345 is stored as -1.23.
            int v = (int)(val * 100);
            _Damage[num] = new Vector2(v / 100f, _G.getTime());
        }

        internal Vector2 getDamage(int num)
        {
            return _Damage[num];
        }

        internal void setDamage(int num, Vector2 damage)
        {
            _Damage[num] = damage;
        }

        /// <summary>
        /// Reads the first slot on the team, since teammates share food values. The difference
        /// food0 - food1 is clamped to [-1, 1] and mapped to [0, 1]: food 0.5 and 1 give -0.5, so
        /// 0.25. Returns -1 for a team with no slot.
        /// </summary>
        internal float getFoodRatio(int team)
        {
            for (int i = 0; i < getMax(); i++)
            {
                if (getTeam(i) == team)
                {
                    float food0 = getEat(i, 0);
                    float food1 = getEat(i, 1);

                    float ratio = food0 - food1;

                    if (ratio < -1)
                        ratio = -1;
                    if (ratio > 1)
                        ratio = 1;
                    ratio++;
                    ratio /= 2;
                    return ratio;
                }
            }
            return -1;
        }

        /// <summary>
        /// Kinds 0 to 2 and 4 to 9 read the first team slot; kind 3 or any other kind falls through
        /// every slot and yields -1, as does an empty team.
        /// </summary>
        internal float getTeamCarac(int team, int kind)
        {
            for (int i = 0; i < getMax(); i++)
            {
                if (getTeam(i) == team)
                {
                    if (kind == 0)
                        return getBestResistance(i);
                    if (kind == 1)
                        return _STR[i];
                    if (kind == 2)
                        return _DEX[i];
                    if (kind == 4)
                        return _Res[i, 0];
                    if (kind == 5)
                        return _Res[i, 1];
                    if (kind == 6)
                        return _Res[i, 2];
                    if (kind == 7)
                        return _Res[i, 3];
                    if (kind == 8)
                        return getBigRes(i);
                    if (kind == 9)
                        return getSmallRes(i);
                }
            }
            return -1;
        }
    }
}

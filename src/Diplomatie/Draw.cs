/*
 * Draws each frame of the game with an XNA SpriteBatch: the game board, the HUD and tutorial text,
 * or the title screen while paused. Load fills the texture fields once from the content pipeline.
 * DrawGame then opens one batch per frame and calls the private draw routines, which read game
 * state from Data and the UI through Game1. Two pieces of state are shared across calls: _Batch,
 * set at the start of DrawGame, and _Rect, the source rectangle. Before each texture draw,
 * setRectangle must set _Rect. Every draw helper multiplies positions and sizes by the game scale,
 * so all layout numbers here are in unscaled units.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Diplomatie
{
    class Draw
    {
        /// <summary>
        /// Source of the pause flag, UI selection and cursor, global scale, animation tick
        /// (getSlow) and the map's vertical start offset.
        /// </summary>
        Game1 _G;
        Data _D;

        /// <summary>
        /// Assigned on every DrawGame call; the private draw helpers use it, so they only work
        /// between that method's Begin and End.
        /// </summary>
        SpriteBatch _Batch;
        SpriteFont _Font;
        /// <summary>
        /// Source rectangle used by every texture draw. A draw with no setRectangle call just
        /// before it reuses the last rectangle, so same-sized textures can share one call.
        /// </summary>
        Rectangle _Rect;


        /// <summary>
        /// _Select marks the cursor's cell, _Arrow and _Vorous form the diet gauge, and _Deco is an
        /// 8 by 8 sheet of decoration tiles.
        /// </summary>
        public Texture2D _Cursor, _Title, _Back, _HUD, _Deco, _Arrow, _Vorous, _Select;
        /// <summary>
        /// _Ground[5] serves as an overlay for fog and highlights rather than as a terrain type;
        /// _HP holds 40 life-bar frames.
        /// </summary>
        public Texture2D[] _Ground, _Mouth, _HP;
        /// <summary>
        /// _Monster is indexed [part, variant]: row 0 bodies, row 1 heads, row 2 legs, each with
        /// variants 0 to 4. _Res is indexed [layer, level] for the HUD resistance square.
        /// </summary>
        public Texture2D[,] _Monster, _Res;

        public Draw(Game1 G, Data D)
        {
            _G = G;
            _D = D;
        }

        /// <summary>
        /// Must run before the first DrawGame, since every draw reads these fields. Each ground
        /// texture is a horizontal strip of four frames, cut later with setRectangle(..., 4, 1).
        /// </summary>
        public void Load(ContentManager content)
        {
            _Font = content.Load<SpriteFont>("font");
            _Cursor = content.Load<Texture2D>("HUD/cursor");
            _Title = content.Load<Texture2D>("HUD/Title");
            _Back = content.Load<Texture2D>("HUD/back");
            _HUD = content.Load<Texture2D>("HUD/HUD");
            _Ground = new Texture2D[6];
            for (int i = 0; i < 6; i++)
                _Ground[i] = content.Load<Texture2D>("Map/ground" + i);
            _Deco = content.Load<Texture2D>("Map/deco");
            _Monster = new Texture2D[3, 5];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 5; j++)
                {
                    if (i == 0) _Monster[i, j] = content.Load<Texture2D>("Monster/body" + j);
                    if (i == 1) _Monster[i, j] = content.Load<Texture2D>("Monster/head" + j);
                    if (i == 2) _Monster[i, j] = content.Load<Texture2D>("Monster/leg" + j);
                }
            _Mouth = new Texture2D[2];
            _Mouth[0] = content.Load<Texture2D>("Monster/mouth" + 0);
            _Mouth[1] = content.Load<Texture2D>("Monster/mouth" + 1);
            // The loop counts from 1, so slot 0 holds "HUD/HP/1hp" and slot 39 holds
            // "HUD/HP/40hp".
            _HP = new Texture2D[40];
            for (int i = 1; i <= 40; i++)
                _HP[i-1] = content.Load<Texture2D>("HUD/HP/" + i + "hp");
            _Arrow = content.Load<Texture2D>("HUD/arrow");
            _Vorous = content.Load<Texture2D>("HUD/vorous");
            _Select = content.Load<Texture2D>("HUD/select");
            // Asset names join both digits, so layer 2, level 3 loads "HUD/Res/23"; levels 0 to 3
            // are loaded for each of the five layers.
            _Res = new Texture2D[5, 5];
            for (int i = 0; i < 5; i++)
                for (int j = 0; j < 4; j++)
                    _Res[i, j] = content.Load<Texture2D>("HUD/Res/" + i + j);
        }

        /// <summary>
        /// Immediate sort mode draws sprites in call order, so the call order is the stacking
        /// order. The cursor is drawn last so it sits above the board or title.
        /// </summary>
        internal void DrawGame(SpriteBatch batch)
        {
            _Batch = batch;
            _Batch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            if (!_G.getPause())
            {
                drawHUD();
                drawCase();
            }
            else
            {
                setRectangle(_Title);
                // The title is drawn at the same fixed scale as the cursor.
                draw(_Title, new Vector2(0, 0), Color.White, 0.7407407f);

            }
            drawCursor();
            _Batch.End();
        }

        /// <summary>
        /// Outside the final turn it draws the background, HUD panel, life bar, diet gauge, stats
        /// and turn counter. On the final turn all of that is skipped, and one species icon per
        /// turn is drawn instead. Tutorial text is drawn in both cases.
        /// </summary>
        private void drawHUD()
        {
            if (_D.getTurn() != _D.getMaxTurn())
            {
                setRectangle(_Back);
                draw(_Back, new Vector2(0,0));
                setRectangle(_HUD);
                draw(_HUD, new Vector2(10, 10),Color.White,0.5f);
                Point p = _G.getUI().getSelect();
                // An X of -1 means no cell is selected, so no life bar is shown.
                if (p.X != -1)
                {
                    int m = _D.getMonsterNum(p);

                    // Scales characteristic 3 onto the 40 life-bar frames with integer division. A
                    // value of 12 gives 468/12 = 39, the last frame; 5 gives 195/12 = 16.
                    int n = _D.getMonster().getCarac(m, 3) * 39 / 12;
                    setRectangle(_HP[n]);
                    draw(_HP[n], new Vector2(100, 25),Color.White,0.5f);
                }
                // A negative ratio hides the whole diet and stats block. Otherwise the arrow moves
                // 40 units across the gauge: 0 puts it at x 192, 0.5 at the centre 212, and 1 at
                // 232.
                float x = _D.getMonster().getFoodRatio(0);
                if (x >= 0)
                {
                    setRectangle(_Arrow);
                    draw(_Arrow, new Vector2(212 + (x - 0.5f) * 40, 40),Color.White,0.5f);
                    setRectangle(_Vorous);
                    draw(_Vorous, new Vector2(182, 25),Color.White,0.5f);
                    float s = _D.getMonster().getTeamCarac(0, 1);
                    // Truncates to two decimals, then adds 1. For example, 0.4567 becomes 45, then
                    // 0.45, then 1.45.
                    s = 1 + (int)(s*100)/100f;
                    draw(""+s, new Vector2(325, 20),Color.White,0.35f);
                    float a = _D.getMonster().getTeamCarac(0, 2);
                    a = 1+(int)(a * 100)/100f;
                    draw(""+a, new Vector2(325, 45), Color.White, 0.35f);
                    // One rectangle serves every resistance layer, as they are all drawn as whole
                    // textures of the base square's size.
                    setRectangle(_Res[0,0]);
                    // Each resistance is doubled and truncated to a level. Level 0 draws nothing;
                    // level r uses frame r - 1, so 1.5 becomes 3 and picks _Res[layer, 2].
                    int r0 = (int)(_D.getMonster().getTeamCarac(0, 4) * 2);
                    int r1 = (int)(_D.getMonster().getTeamCarac(0, 5) * 2);
                    int r2 = (int)(_D.getMonster().getTeamCarac(0, 6) * 2);
                    int r3 = (int)(_D.getMonster().getTeamCarac(0, 7) * 2);
                    // Layers 1 and 4 go under the base square and layers 2 and 3 over it, because
                    // the batch stacks sprites in call order.
                    if (r0 != 0) draw(_Res[1, r0 - 1], new Vector2(25, 25), Color.White, 0.5f);
                    if (r3 != 0) draw(_Res[4, r3 - 1], new Vector2(25, 25), Color.White, 0.5f);
                    draw(_Res[0, 0],new Vector2(25,25), Color.White, 0.5f);
                    if (r1 != 0) draw(_Res[2, r1 - 1], new Vector2(25, 25), Color.White, 0.5f);
                    if (r2 != 0) draw(_Res[3, r2 - 1], new Vector2(25, 25), Color.White, 0.5f);
                }
                draw("turn : ", new Vector2(278, 65), Color.White, 0.35f);
                draw("" + _D.getTurn(), new Vector2(325, 65), Color.White, 0.35f);
            }
            drawTuto();
            if (_D.getTurn() == _D.getMaxTurn())
            {
                
                // The bound is inclusive, so maxTurn + 1 icons are drawn, one for each turn from 0
                // to the last.
                for (int i = 0; i <= _D.getMaxTurn(); i++)
                    drawSpeciesAtTurn(i);
            }
        }

        /// <summary>
        /// Picks three tutorial lines, at x 355 and y 15, 40 and 65, from the turn number and from
        /// how many moves monster 0 has left. As that count drops from m through m - 1 to m - 2,
        /// the next page appears. Turns other than 0, 1, 2, 5, 9 and 13 show nothing.
        /// </summary>
        private void drawTuto()
        {
            int a = 355;
            const int m = 2;
            int turn = _D.getTurn();
            Point p = _G.getUI().getSelect();
            if (turn == 0)
            {
                // With all moves left on turn 0, the text depends on whether a cell is selected; X
                // of -1 means none.
                if (_D.getMonster().getMoveNb(0) == m)
                {
                    if (p.X == -1)
                    {
                        draw("The aim is to survive " + _D.getMaxTurn() + " turns", new Vector2(a, 15),Color.White, 0.35f);
                        draw("Your beast is the one on an higlight hex", new Vector2(a, 40),Color.White, 0.35f);
                        draw("Left click on the green hex under is feet", new Vector2(a, 65),Color.White, 0.35f);
                    }
                    else
                    {
                        draw("Your beast life is displayed", new Vector2(a, 15),Color.White, 0.35f);
                        draw("You must eat before it goes to 0", new Vector2(a, 40),Color.White, 0.35f);
                        draw("Left click on a colored case to act", new Vector2(a, 65),Color.White, 0.35f);
                    }
                }
                else
                    if (p.X != -1 &&
                        _D.getMonster().getMoveNb(0) == m - 1)
                    {
                        draw("Green hex : you can move on", new Vector2(a, 15),Color.White, 0.35f);
                        draw("Blue hex : you can eat it", new Vector2(a, 40),Color.White, 0.35f);
                        draw("Red hex : you can attack it", new Vector2(a, 65),Color.White, 0.35f);
                    }
            }
            if (turn == 1)
            {
                // These two ifs are separate, but the counts m and m - 1 never match at once, so
                // at most one page shows.
                if (_D.getMonster().getMoveNb(0) == m)
                {
                    draw("When all your moves are used, a new turn start", new Vector2(a, 15),Color.White, 0.35f);
                    draw("Don't forget, you lose health each turn.", new Vector2(a, 40),Color.White, 0.35f);
                    draw("You can also Right click to end a turn", new Vector2(a, 65),Color.White, 0.35f);
                }
                if (_D.getMonster().getMoveNb(0) == m - 1)
                {
                    draw("Numbers are displayed on your head", new Vector2(a, 15),Color.White, 0.35f);
                    draw("Green number : health you earn", new Vector2(a, 40),Color.White, 0.35f);
                    draw("Red number : health you loose", new Vector2(a, 65),Color.White, 0.35f);
                }
            } if (turn == 2)
            {
                if (_D.getMonster().getMoveNb(0) == m)
                {
                    draw("Time to play alone ", new Vector2(a, 15),Color.White, 0.35f);
                    draw("More help at turn 5", new Vector2(a, 40),Color.White, 0.35f);
                    draw("", new Vector2(a, 65),Color.White, 0.35f);
                }
            }
            if (turn == 5)
            {
                if (_D.getMonster().getMoveNb(0) == m)
                {
                    draw("Your beast evolve with your action", new Vector2(a, 15),Color.White, 0.35f);
                    draw("Eat meat and you will eat meat better", new Vector2(a, 40),Color.White, 0.35f);
                    draw("Eat plant, you will eat plant better", new Vector2(a, 65),Color.White, 0.35f);
                }
                else
                    if (_D.getMonster().getMoveNb(0) == m - 1)
                    {
                        draw("Move and your speed increase", new Vector2(a, 15),Color.White, 0.35f);
                        draw("Attack and your strengh will increase", new Vector2(a, 40),Color.White, 0.35f);
                        draw("Attacking also make your body grows", new Vector2(a, 65),Color.White, 0.35f);
                    }
                    else
                        if (_D.getMonster().getMoveNb(0) == m-2)
                        {
                            draw("Your life is linked with your head",new Vector2(a,15), Color.White, 0.35f);
                            draw("The more life you have, the bigger",new Vector2(a,40), Color.White, 0.35f);
                            draw("your head will be", new Vector2(a, 65), Color.White, 0.35f);
                        }
            }
            if (turn == 9)
            {
                if (_D.getMonster().getMoveNb(0) == m)
                {
                    draw("If you eat enough, you'll make baby",new Vector2(a,15), Color.White, 0.35f);
                    draw("It use some of your food",new Vector2(a,40), Color.White, 0.35f);
                    draw("But you'll have one more beast to move",new Vector2(a,65), Color.White, 0.35f);
                }
                else if(_D.getMonster().getMoveNb(0) == m - 1)
                {
                    draw("All your beast share their XP", new Vector2(a, 15), Color.White, 0.35f);
                    draw("Only the health isn't shared",new Vector2(a,40), Color.White, 0.35f);
                    draw("",new Vector2(a,65), Color.White, 0.35f);
                }
                else if (_D.getMonster().getMoveNb(0) == m-2)
                {
                    draw("But don't make too many babies",new Vector2(a,15), Color.White, 0.35f);
                    draw("Or you may use all the resources",new Vector2(a,40), Color.White, 0.35f);
                    draw("And then died of unger", new Vector2(a, 65), Color.White, 0.35f);
                }
            }
            if (turn == 13)
            {
                if (_D.getMonster().getMoveNb(0) == m)
                {
                    draw("The beast can adapt to foreign weather.",new Vector2(a,15), Color.White, 0.35f);
                    draw("Go in non-plain area and", new Vector2(a, 40), Color.White, 0.35f);
                    draw("your body will adapt.", new Vector2(a, 65), Color.White, 0.35f);
                }
                else if(_D.getMonster().getMoveNb(0) == m - 1)
                {
                    draw("At first you will loose lots of health", new Vector2(a, 15), Color.White, 0.35f);
                    draw("But while you're adpating, you will loose less", new Vector2(a,40), Color.White, 0.35f);
                    draw("And your physic will change",new Vector2(a,65), Color.White, 0.35f);
                }
                else if (_D.getMonster().getMoveNb(0) == m - 2)
                    {
                        draw("In the HUD a square show your resistance", new Vector2(a, 15), Color.White, 0.35f);
                        draw("It's possible to make hybrid species.", new Vector2(a, 40), Color.White, 0.35f);
                        draw("",new Vector2(a,65), Color.White, 0.35f);
                    }
            }
        }

        /// <summary>
        /// Lays out the staggered hex grid row by row. Even rows move right by half a cell: with
        /// 40-wide cells, i = 2 in row 0 lands at x 80 + 20 = 100. Columns run from -1 to max.X,
        /// one past each edge, so the shifted rows fill the sides. Those edge slots show the
        /// clamped edge cell's ground and fog, but no decoration or monsters.
        /// </summary>
        private void drawCase()
        {
            Point cSize = _D.getCaseSize();
            Point max = _D.getMapSize();
            Point s = new Point(0, 0);
            for (int j = 0; j < max.Y; j++)
            {
                for (int i = -1; i <= max.X; i++)
                {
                    Point old = new Point(i, j);
                    Vector2 decal = new Vector2();
                    if (j % 2 == 0) decal = new Vector2(cSize.X / 2, 0);
                    Vector2 pos = new Vector2(i * cSize.X - s.X + decal.X, _G._Start + j * cSize.Y - s.Y);
                    drawGround(old, pos);
                    old = correct(old);
                    // Only true for in-range cells, since correct leaves them unchanged.
                    if (old.X == i && old.Y == j)
                    {
                        Vector2 posDeco = new Vector2(pos.X + cSize.X / 6, pos.Y + cSize.Y / 6);
                        Point c = _D.getDeco(old);
                        // The decoration index picks a tile from the 8 by 8 sheet: 19 selects
                        // column 19 % 8 = 3, row 19 / 8 = 2.
                        setRectangle(_Deco, c.X % 8, c.X / 8, 8, 8);
                        draw(_Deco, posDeco, Color.White, 0.375f);
                        if (_D.isVisible(old))
                        {
                            drawMonster(old, pos);
                        }
                    }
                    if (!_D.isVisible(old))
                    {
                        // The fog frame comes from the animation tick: a tick of 30 gives 30 / 15
                        // = frame column 2 of the strip.
                        setRectangle(_Ground[5], _G.getSlow() / 15, 0, 4, 1);
                        draw(_Ground[5], pos, Color.White, 0.5f);
                    }
                }
            }
        }

        /// <summary>
        /// Clamps a cell into the map bounds, so (-1, 3) becomes (0, 3) and (max.X, 3) becomes
        /// (max.X - 1, 3). Point is a struct, so the caller's value is left alone.
        /// </summary>
        private Point correct(Point pos)
        {
            if (pos.X < 0)
                pos.X = 0;
            if (pos.Y < 0)
                pos.Y = 0;
            if (pos.X >= _D.getMapSize().X)
                pos.X = _D.getMapSize().X - 1;
            if (pos.Y >= _D.getMapSize().Y)
                pos.Y = _D.getMapSize().Y - 1;
            return pos;
        }


        /// <summary>
        /// Draws a history icon from the per-turn arrays in Data, which need an entry for every
        /// turn from 0 to maxTurn. Icons sit 25 to a row, 20 apart, with rows 50 apart: turn 27
        /// lands at (50, 75). Only size is taken from recorded strength; len is fixed at 5, so leg
        /// and mouth scale stays 0.75.
        /// </summary>
        private void drawSpeciesAtTurn(int turn)
        {
            Point cSize = _D.getCaseSize();
            setRectangle(_Monster[0, 0]);
            Color c1 = Color.White;
            Vector2 posBody = new Vector2(10 + (turn % 25) * 20, 25 + 50 * (turn / 25));

            float str = _D._Strengh[turn];
            float len = 5;

            // Strength grows the body and leg scale and the head offsets: str 2 gives scale 1 and
            // offsets (9, 15). h = 14 minus that offset moves the whole figure up as strength
            // grows.
            float sth = 0.5f + str / 4;
            float sts = 0.5f + len / 20;
            Vector2 posHead = new Vector2(str * 0.9f * 5, str * 1.5f * 5);
            Vector2 posLeg = new Vector2(len * 0.8f, len * 1.55f);

            Vector2 pos;

            float h = 14 - posHead.Y;
            // Passes 0 to 2 draw _Monster rows 0 to 2, and pass 3 draws the mouth. Rows 0 and 1
            // use the big-resistance variant, row 2 the small one. Even rows use the strength
            // scale and odd rows the length scale. Rows 0 and 2 sit at the head offset, row 1 and
            // the mouth at the leg offset.
            for (int i = 0; i < 4; i++)
            {
                pos = new Vector2(posBody.X + 10 - posHead.X, posBody.Y - posHead.Y - 2 - cSize.Y * 3 / 4 + h);
                int m = 0;
                switch (i)
                {
                    case 0: m = _D._ResBig[turn]; break;
                    case 1: pos = new Vector2(posBody.X + 10 - posLeg.X, posBody.Y - posLeg.Y - cSize.Y * 3 / 4 + h); m = _D._ResBig[turn]; break;
                    default: m = _D._ResSmall[turn]; break;
                }
                if (i != 3)
                {
                    if(i%2==0)
                        draw(_Monster[i, m], pos, c1, sth * 0.5f);
                    else
                    draw(_Monster[i, m], pos, c1, sts * 0.5f);
                }
                else
                {
                    pos = new Vector2(posBody.X + 10 - posLeg.X, posBody.Y - posLeg.Y - cSize.Y * 3 / 4 + h);
                    int food = _D._Food[turn];
                    draw(_Mouth[food], pos, c1, sts * 0.5f);
                }
            }
            // The team number is printed in black above the icon.
            int team = _D._Team[turn];
            pos = new Vector2(posBody.X + 12, posBody.Y - 30);
            draw(""+team,pos,Color.Black,0.5f);
        }

        /// <summary>
        /// Builds the figure the same way as drawSpeciesAtTurn, but from live monster data; a
        /// monster number of -1 means the cell is empty and nothing is drawn. Length comes from
        /// characteristic 3, the value behind the life bar, so a value of 12 gives leg and mouth
        /// scale 0.5 + 12/20 = 1.1.
        /// </summary>
        private void drawMonster(Point pos, Vector2 screenPos)
        {
            Point cSize = _D.getCaseSize();
            int num = _D.getMonsterNum(pos);
            if (num != -1)
            {
                setRectangle(_Monster[0, 0]);
                Color c1 = Color.White;

                float str = _D.getMonster().getStr(num);
                float len = _D.getMonster().getCarac(num, 3);

                float sth = 0.5f + str / 4;
                float sts = 0.5f + len / 20;
                Vector2 posHead = new Vector2(str * 0.9f * 5, str * 1.5f * 5);
                Vector2 posLeg = new Vector2(len * 0.8f, len * 1.55f);

                Vector2 decal;

                float h = 14 - posHead.Y;
                for (int i = 0; i < 4; i++)
                {
                    decal = new Vector2(screenPos.X + 10 - posHead.X, screenPos.Y - posHead.Y - 2 - cSize.Y * 3 / 4 + h);
                    int m = 0;
                    switch (i)
                    {
                        case 0: m = _D.getMonster().getBigRes(num); break;
                        case 1: decal = new Vector2(screenPos.X + 10 - posLeg.X, screenPos.Y - posLeg.Y - cSize.Y * 3 / 4 + h); m = _D.getMonster().getBigRes(num); break;
                        default: m = _D.getMonster().getSmallRes(num); break;
                    }
                    if (i != 3)
                    {
                        if(i%2 == 0)
                        draw(_Monster[i, m], decal, c1, sth * 0.5f);
                        else
                        draw(_Monster[i, m], decal, c1, sts * 0.5f);
                    }
                    else
                    {
                        decal = new Vector2(screenPos.X + 10 - posLeg.X, screenPos.Y - posLeg.Y - cSize.Y * 3 / 4 + h);
                        int m2 = _D.getMonster().getBestFood(num);
                        draw(_Mouth[m2], decal, c1, sts * 0.5f);
                    }
                }
                // A damage Y below zero hides the number. Otherwise X is printed 10 units above
                // the mouth, in dark green when zero or above and dark red when negative.
                Vector2 d = _D.getMonster().getDamage(num);
                if (d.Y >= 0)
                {
                    c1 = new Color(0, 64, 0);
                    if (d.X < 0)
                        c1 = new Color(64, 0, 0);
                    decal = new Vector2(screenPos.X + 15 - posLeg.X, screenPos.Y - posLeg.Y - cSize.Y * 3 / 4 + h - 10);
                    draw("" + d.X, decal, c1, 0.35f);
                }
            }
        }

        /// <summary>
        /// Draws ground type stateCase.X, using frame stateCase.Y of its strip. Highlights use the
        /// same frame so they line up with the ground. Only in-range cells get highlights or the
        /// cursor marker.
        /// </summary>
        private void drawGround(Point old, Vector2 screenPos)
        {
            Point pos = correct(old);
            Point stateCase = _D.getGround(pos);
            setRectangle(_Ground[stateCase.X], stateCase.Y, 0, 4, 1);
            draw(_Ground[stateCase.X], screenPos, Color.White, 0.5f);

            if (old == pos)
            {
                Point cursorSelect = _G.getUI().getSelect();
                // Once a cell holding a monster is selected, each cell is tinted by the action
                // that monster could take there: 0 green, 1 blue, and 2 yellow for a same-team
                // target or red otherwise. The selected cell is checked last, so it is always
                // yellow. White means no overlay.
                if (cursorSelect.X != -1)
                {
                    Color c = Color.White;
                    int monsterSelect = _D.getMonsterNum(cursorSelect);
                    if (monsterSelect != -1)
                    {
                        int ac = _D.getAction(monsterSelect, pos);
                        if (ac == 0)
                            c = Color.Green;
                        if (ac == 1)
                            c = Color.Blue;
                        if (ac == 2)
                        {
                            int monsterDest = _D.getMonsterNum(pos);
                            if (_D.getMonster().getTeam(monsterSelect) == _D.getMonster().getTeam(monsterDest))
                                c = Color.Yellow;
                            else
                                c = Color.Red;
                        }
                        if (pos == cursorSelect)
                            c = Color.Yellow;
                        if (c != Color.White)
                        {
                            setRectangle(_Ground[5], stateCase.Y, 0, 4, 1);
                            draw(_Ground[5], screenPos, c, 0.5f);
                        }
                    }
                }
                else
                {
                    // With nothing selected, only cells holding a team-0 monster that still has
                    // moves get the green overlay.
                    int monsterSelect = _D.getMonsterNum(pos);
                    if (monsterSelect != -1 && _D.getMonster().getTeam(monsterSelect) == 0)
                    {
                        Color c = Color.White;
                        if (_D.getMonster().getMoveNb(monsterSelect) > 0)
                            c = Color.Green;
                        if (c != Color.White)
                        {
                            setRectangle(_Ground[5], stateCase.Y, 0, 4, 1);
                            draw(_Ground[5], screenPos, c, 0.5f);
                        }
                    }

                }
                // The cursor's cell gets the selection frame in black on top of any tint.
                Point p = _D.getCursorCase();
                if (old == p)
                {
                    setRectangle(_Select);
                    draw(_Select,screenPos,Color.Black,0.5f);
                }
            }
        }

        private void drawCursor()
        {
            Point pos = _G.getUI().getCursor();
            setRectangle(_Cursor);
            // The cursor position is scaled by draw like every other position.
            draw(_Cursor, new Vector2(pos.X, pos.Y),Color.White,0.7407407f);
        }

        private void drawPause()
        {
            // Large black "Pause" text at twice the font size.
            draw("Pause", new Vector2(325, 275),Color.Black,2);
        }

        /// <summary>
        /// Both the position and the sprite size are multiplied by the global scale, and the origin
        /// is the top-left corner. The part of the texture drawn is whatever _Rect holds.
        /// </summary>
        private void draw(Texture2D image, Vector2 pos)
        {
            float s = _G.getScale();
            pos = new Vector2(pos.X * s, pos.Y * s);
            _Batch.Draw(image, pos, _Rect, Color.White, 0, Vector2.Zero, 1 * s, SpriteEffects.None, 0.0f);

        }

        private void draw(Texture2D image, Vector2 pos, Color c, float scale)
        {
            float s = _G.getScale();
            pos = new Vector2(pos.X * s, pos.Y * s);
            _Batch.Draw(image, pos, _Rect, c, 0, Vector2.Zero, scale * s, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// Text drawn with this overload is always black and at font size times the global scale.
        /// </summary>
        private void draw(string s, Vector2 pos)
        {
            float scale = _G.getScale();
            pos = new Vector2(pos.X * scale, pos.Y * scale);
            _Batch.DrawString(_Font, s, pos, Color.Black, 0, Vector2.Zero, 1 * scale, SpriteEffects.None, 0.0f);

        }

        private void draw(string s, Vector2 pos, Color c, float scale)
        {
            float s2 = _G.getScale();
            pos = new Vector2(pos.X * s2, pos.Y * s2);
            _Batch.DrawString(_Font, s, pos, c, 0, Vector2.Zero, scale * s2, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// Selects the whole texture as one 1 by 1 grid cell.
        /// </summary>
        public void setRectangle(Texture2D image)
        {
            setRectangle(image, 0, 0, 1, 1);
        }
        /// <summary>
        /// Splits the texture into a maxX by maxY grid and selects cell (x, y); integer division
        /// drops any leftover pixels. A 256-wide strip with maxX 4 gives width 64, and x 2 starts
        /// at 128.
        /// </summary>
        public void setRectangle(Texture2D image, int x, int y, int maxX, int maxY)
        {
            int width = image.Width / maxX;
            int height = image.Height / maxY;
            _Rect = new Rectangle(x * width, y * height, width, height);
        }

        /// <summary>
        /// team / 6 picks a low and high intensity pair (a, b) for groups 0 to 11; later groups
        /// keep 0 and 255. team % 6 picks which channels get b. Team 8 is group 1 with (0, 96) and
        /// remainder 2, giving dark red (96, 0, 0). C# remainders keep the sign, so a negative team
        /// matches no case and gets white.
        /// </summary>
        public Color getTeamColor(int team)
        {
            int i = team/6;
            int a = 0;
            int b = 255;
            if (i == 0)
            {
                a = 96;
                b = 192;
            }
            if (i == 1)
            {
                a = 0;
                b = 96;
            }
            if (i == 2)
            {
                a = 192;
                b = 255;
            }
            if (i == 3)
            {
                a = 0;
                b = 255;
            }
            if (i == 4)
            {
                a = 127;
                b = 192;
            }
            if (i == 5)
            {
                a = 63;
                b = 127;
            }
            if (i == 6)
            {
                a = 0;
                b = 63;
            }
            if (i == 7)
            {
                a = 0;
                b = 127;
            }
            if (i == 8)
            {
                a = 63;
                b = 192;
            }
            if (i == 9)
            {
                a = 127;
                b = 255;
            }
            if (i == 10)
            {
                a = 0;
                b = 192;
            }
            if (i == 11)
            {
                a = 63;
                b = 255;
            }
            if (team % 6 == 0)
                return new Color(a, b, a);
            if (team % 6 == 1)
                return new Color(a, a, b);
            if (team % 6 == 2)
                return new Color(b, a, a);
            if (team % 6 == 3)
                return new Color(b, b, a);
            if (team % 6 == 4)
                return new Color(b, a, b);
            if (team % 6 == 5)
                return new Color(a, b, b);
            return Color.White;
        }
    }
}

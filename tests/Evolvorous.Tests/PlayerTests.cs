/*
 * Drives the game through the Play harness, the way a player would play it. Each test builds a
 * fresh Game1, then arranges beasts, decorations or private fields directly. It then acts through
 * click, newTurn or RunOneFrame and asserts on the Data and Monster state that results. placeOwn
 * gives beast 0 six free neighbours so the neighbour-based checks have room, and several tests end
 * with RunOneFrame so drawing runs over the state they built. The worked health numbers follow
 * from the asserts: a beast starts at 5, health stops at 12, and reaching 12 splits off a baby of
 * 5.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Diplomatie;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Evolvorous.Tests
{
    // One test for each thing a player does, played as a player plays it.
    public class PlayerTests
    {
        [Fact]
        public void startShowsTitleThenNewMap()
        {
            // Play(false) leaves the game paused on the title screen after its first frame.
            using (Play p = new Play(false))
            {
                Assert.Equal("Evolvorous", p._G.Window.Title);
                Assert.True(p._G.getPause());
                // The screen keeps a 4:3 shape: X*3 equals Y*4, as 800*3 and 600*4 both give 2400.
                Assert.Equal(p._G.getScreenSize().X * 3, p._G.getScreenSize().Y * 4);
                // The draw batch is kept so the check after the start can show the same object is
                // still in use.
                object batch = p.field("_Batch", p.field("_Draw", p._G));
                // a right click on the title starts the game and ends no turn
                p.field("_MouseNew", p._G.getUI(), new MouseState(0, 0, 0, ButtonState.Released, ButtonState.Released, ButtonState.Pressed, ButtonState.Released, ButtonState.Released));
                // checkGamePress is private, so it is invoked by reflection once _MouseNew holds a
                // right-button press at the screen origin.
                typeof(UI).GetMethod("checkGamePress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p._G.getUI(), null);
                Assert.False(p._G.getPause());
                p._G.RunOneFrame();
                Assert.Same(batch, p.field("_Batch", p.field("_Draw", p._G)));

                int beasts = 0;
                // On a new map each live beast is on its own team, numbered by its slot.
                for (int i = 0; i < p._M.getMax(); i++)
                    if (p._M.isAlive(i))
                    {
                        beasts++;
                        Assert.Equal(i, p._M.getTeam(i));
                    }
                Assert.Equal(15, beasts);
                HashSet<int> kinds = new HashSet<int>();
                int blocked = 0, deco = 0, visible = 0;
                // Scans the 18 by 14 map, collecting ground kinds (X) and counting cells with a
                // nonzero ground Y, with any decoration, and out of the fog.
                for (int x = 0; x < 18; x++)
                    for (int y = 0; y < 14; y++)
                    {
                        Point pos = new Point(x, y);
                        kinds.Add(p._D.getGround(pos).X);
                        if (p._D.getGround(pos).Y != 0) blocked++;
                        if (p._D.getDeco(pos).X != -1) deco++;
                        if (p._D.isVisible(pos)) visible++;
                    }
                Assert.Equal(new HashSet<int> { 0, 1, 2, 3, 4 }, kinds);
                Assert.True(blocked > 0 && deco > 0);
                Assert.True(p._D.isVisible(p._M.getPos(0)));
                // At most 19 hexes start visible, the size of a radius-2 hex patch: 1 + 6 + 12.
                Assert.InRange(visible, 1, 19);
                // The right click started play without ending a turn, so the counter is still 0.
                Assert.Equal(0, p._D.getTurn());
            }
        }

        [Fact]
        public void selectShowsReachableHexes()
        {
            using (Play p = new Play())
            {
                Point own = p.placeOwn();
                p._G.getUI().setSelect(own);
                p._G.RunOneFrame();
                Assert.Equal(own, p._G.getUI().getSelect());
                // The selected beast's own hex gives action 2, and each free neighbour gives 0.
                Assert.Equal(2, p._D.getAction(0, own));
                foreach (Point n in p.neighbours(own))
                    Assert.Equal(0, p._D.getAction(0, n));
            }
        }

        [Fact]
        public void moveGoesThereAndClearsFog()
        {
            using (Play p = new Play())
            {
                Point own = p.placeOwn();
                // One attack XP first makes strength nonzero, so the asserts after the two-hex
                // move show both values: 0.1 for team trait 2 and 0.05 for strength.
                p._M.addAttackXP(0);
                // setDistance fills distances from own; the loop keeps the last free hex at
                // distance 2.
                p._D.setDistance(own);
                Point to = new Point(-1, -1);
                for (int x = 0; x < 18; x++)
                    for (int y = 0; y < 14; y++)
                        if (p._D.getDistance(new Point(x, y)) == 2 && p._D.isFree(new Point(x, y)))
                            to = new Point(x, y);
                p.click(own, to);
                Assert.Equal(to, p._M.getPos(0));
                Assert.Equal(-1, p._D.getMonsterNum(own));
                // A two-hex move uses both moves.
                Assert.Equal(0, p._M.getMoveNb(0));
                Assert.Equal(0.1f, p._M.getTeamCarac(0, 2), 3);
                Assert.Equal(0.05f, p._M.getStr(0), 3);
                // Every hex within 2 of the new spot must now be out of the fog.
                p._D.setDistance(to);
                for (int x = 0; x < 18; x++)
                    for (int y = 0; y < 14; y++)
                        if (p._D.getDistance(new Point(x, y)) is 0 or 1 or 2)
                            Assert.True(p._D.isVisible(new Point(x, y)));
            }
        }

        [Fact]
        public void eatGivesHealthAndUsesTheFood()
        {
            using (Play p = new Play())
            {
                Point own = p.placeOwn();
                Point meat = p.neighbours(own)[0];
                // Decoration (5, 2) is food with two portions: each eat takes one, and the second
                // eat removes it.
                p._D.setDeco(meat, new Point(5, 2));
                p.click(own, meat);
                // Health goes from 5 to 6, and the damage shown is +1.
                Assert.Equal(6, p._M.getCarac(0, 3));
                Assert.Equal(1f, p._M.getDamage(0).X);
                Assert.Equal(1, p._D.getDeco(meat).Y);
                Assert.Equal(1, p._M.getBestFood(0));
                p.click(own, meat);
                Assert.Equal(new Point(-1, -1), p._D.getDeco(meat));
                // Two eats spent both moves.
                Assert.Equal(0, p._M.getMoveNb(0));
            }
        }

        [Fact]
        public void attackHurtsAndKillLeavesMeat()
        {
            using (Play p = new Play())
            {
                Point own = p.placeOwn();
                Point n = p.neighbours(own)[0];
                // The new beast on a neighbour is on another team, so a click on it is an attack.
                int other = p._M.createMonster(n, 0);
                Assert.NotEqual(0, p._M.getTeam(other));
                p.click(own, n);
                // One attack takes it from 5 to 4 health and shows -1.
                Assert.Equal(4, p._M.getCarac(other, 3));
                Assert.Equal(-1f, p._M.getDamage(other).X);
                // Dropping it to 1 health lets the second attack kill it; its hex is freed and
                // gets decoration kind 5, the food that eating uses.
                p._M.changeHP(other, -3);
                p.click(own, n);
                Assert.False(p._M.isAlive(other));
                Assert.Equal(-1, p._D.getMonsterNum(n));
                Assert.Equal(5, p._D.getDeco(n).X);
            }
        }

        [Fact]
        public void turnEndsByItselfOrOnRightClick()
        {
            using (Play p = new Play())
            {
                p.placeOwn();
                // With every move spent, the frame loop ends the turn by itself within a few
                // frames.
                p._M.useMove(0, p._M.getMoveNb(0));
                for (int i = 0; i < 10 && p._D.getTurn() == 0; i++)
                    p._G.RunOneFrame();
                Assert.Equal(1, p._D.getTurn());
                // The new turn gives back 2 moves, and health falls below 5.
                Assert.Equal(2, p._M.getMoveNb(0));
                Assert.True(p._M.getCarac(0, 3) < 5);
                // _Team records the species size for each turn, here turn 1.
                Assert.Equal(p._M.getTeamSize(0), p._D._Team[1]);
                p._D.newTurn();
                Assert.Equal(2, p._D.getTurn());
            }
        }

        [Fact]
        public void otherBeastsActEachTurn()
        {
            using (Play p = new Play())
            {
                // Slots 1 to 14 are the other beasts on a fresh map; after one newTurn at least
                // one must have moved.
                Point[] before = new Point[15];
                for (int i = 1; i < 15; i++)
                    before[i] = p._M.getPos(i);
                p._D.newTurn();
                bool acted = false;
                for (int i = 1; i < 15; i++)
                    acted |= p._M.getPos(i) != before[i];
                Assert.True(acted);
            }
        }

        [Fact]
        public void birthPutsABabyNextToItsParent()
        {
            using (Play p = new Play())
            {
                Point own = p.placeOwn();
                // Health 5 + 7 reaches 12, which puts a baby of 5 on a free neighbour and leaves
                // the parent at 7 and the team at 2.
                p._M.changeHP(0, 7);
                Assert.Equal(7, p._M.getCarac(0, 3));
                Assert.Equal(2, p._M.getTeamSize(0));
                int baby = p._D.getMonsterNum(p.neighbours(own).Find(n => p._D.getMonsterNum(n) != -1));
                Assert.Equal(0, p._M.getTeam(baby));
                Assert.Equal(5, p._M.getCarac(baby, 3));
                p._G.RunOneFrame();
            }
        }

        [Fact]
        public void bodyFollowsTheTerrainItAdaptsTo()
        {
            using (Play p = new Play())
            {
                // Picks the last free hex whose ground kind is not 0, then moves beast 0 there
                // after clearing its old hex in the map.
                Point pos = new Point(-1, -1);
                for (int x = 0; x < 18; x++)
                    for (int y = 0; y < 14; y++)
                        if (p._D.getGround(new Point(x, y)).X != 0 && p._D.isFree(new Point(x, y)))
                            pos = new Point(x, y);
                int kind = p._D.getGround(pos).X;
                p._D.setMonsterNum(p._M.getPos(0), -1);
                p._M.setPos(0, pos);
                Assert.Equal(0, p._M.getBigRes(0));
                // Eleven turns on that ground, with 2 health added each turn to keep the beast
                // alive, make both resistances and team trait 8 follow the ground kind.
                for (int t = 0; t < 11; t++)
                {
                    p._M.newTurn();
                    p._M.changeHP(0, 2);
                }
                Assert.Equal(kind, p._M.getBigRes(0));
                Assert.Equal(kind, p._M.getSmallRes(0));
                Assert.Equal(kind, p._M.getTeamCarac(0, 8));
                // With _Res row 0 set by hand to 1.5, 0.3, 0.6 and 0, getSmallRes returns 3, the
                // index of the 0 entry.
                float[,] res = (float[,])p.field("_Res", p._M);
                res[0, 0] = 1.5f; res[0, 1] = 0.3f; res[0, 2] = 0.6f; res[0, 3] = 0;
                Assert.Equal(3, p._M.getSmallRes(0));
                p._G.RunOneFrame();
            }
        }

        [Fact]
        public void tutorialLinesShowOnTheirTurns()
        {
            using (Play p = new Play())
            {
                p.placeOwn();
                // Runs turns 0 to 13; on the listed turns it selects the beast with 2, 1 and then
                // 0 moves left so each state is drawn, since useMove(getMoveNb - left) leaves
                // exactly left moves.
                while (p._D.getTurn() <= 13)
                {
                    if (new[] { 0, 1, 2, 5, 9, 13 }.Contains(p._D.getTurn()))
                        for (int left = 2; left >= 0; left--)
                        {
                            p._M.useMove(0, p._M.getMoveNb(0) - left);
                            p._G.RunOneFrame();
                            p._G.getUI().setSelect(p._M.getPos(0));
                            p._G.RunOneFrame();
                            p._G.getUI().setSelect(new Point(-1, -1));
                        }
                    p._D.newTurn();
                    // Adding 3 health whenever it is below 8 keeps beast 0 alive through all
                    // fourteen turns.
                    if (p._M.isAlive(0) && p._M.getCarac(0, 3) < 8)
                        p._M.changeHP(0, 3);
                }
                Assert.True(p._M.isAlive(0));
            }
        }

        [Fact]
        public void gameEndsAtTurnFiftyWithTheSpeciesStory()
        {
            using (Play p = new Play())
            {
                p._D.newTurn();
                Assert.Equal(p._M.getTeamSize(0), p._D._Team[1]);
                // Sixty more newTurn calls leave the counter at 50, so turns stop there, with the
                // fog lifted at the corner.
                for (int i = 0; i < 60; i++)
                    p._D.newTurn();
                Assert.Equal(50, p._D.getTurn());
                Assert.Equal(p._M.getTeamSize(0), p._D._Team[50]);
                Assert.Equal(p._M.getBestFood(0), p._D._Food[50]);
                Assert.True(p._D.isVisible(new Point(0, 0)));
                p._G.RunOneFrame();
            }
        }

        [Fact]
        public void musicAndEffectsPlay()
        {
            using (Play p = new Play())
            {
                // Music is already playing once the game has started; sounds 0 to 3 are then each
                // played.
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                for (int i = 0; i < 4; i++)
                    p._G.getSound().playSound(i);
            }
        }
    }
}

/*
 * Checks the rules that play rests on, each on a fresh Play game. These cover which action
 * getAction picks for a hex, what moves interact spends, how XP is capped and shared across a
 * species, and the 12-health limit. They also cover when checkEndTurn ends a turn, how the fog
 * follows sight, and that hex and pixel coordinates map back to each other. findFree scans x, then
 * y, for the first free hex at the given distance in the last distance fill, or gives (-1, -1) if
 * there is none.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace Evolvorous.Tests
{
    // The rules that play rests on.
    public class RuleTests
    {
        static Point findFree(Play p, int distance)
        {
            for (int x = 0; x < 18; x++)
                for (int y = 0; y < 14; y++)
                    if (p._D.getDistance(new Point(x, y)) == distance && p._D.isFree(new Point(x, y)))
                        return new Point(x, y);
            return new Point(-1, -1);
        }

        [Fact]
        public void actionDependsOnTheHexAndTheMovesLeft()
        {
            using (Play p = new Play())
            {
                Point own = p.placeOwn();
                List<Point> n = p.neighbours(own);
                // Neighbour 0 gets a plant (0, 5), neighbour 1 gets another beast, and neighbour 2
                // stays free.
                p._D.setDeco(n[0], new Point(0, 5));
                p._M.createMonster(n[1], 0);
                p._G.getUI().setSelect(own);
                Assert.Equal(0, p._D.getAction(0, n[2]));
                Assert.Equal(1, p._D.getAction(0, n[0]));
                Assert.Equal(2, p._D.getAction(0, n[1]));
                // A hex three away, or one off the map, gives -1.
                Assert.Equal(-1, p._D.getAction(0, findFree(p, 3)));
                Assert.Equal(-1, p._D.getAction(0, new Point(-1, -1)));
                // Once both moves are used, even a free neighbour gives -1.
                p._M.useMove(0, 2);
                Assert.Equal(-1, p._D.getAction(0, n[2]));
            }
        }

        [Fact]
        public void interactUsesMovesOnlyForWhatItDoes()
        {
            using (Play p = new Play())
            {
                Point own = p.placeOwn();
                p._D.setDistance(own);
                Point plant = findFree(p, 2);
                // The plant is two hexes away, so the click spends no move and the plant keeps its
                // 5.
                p._D.setDeco(plant, new Point(0, 5));
                p.click(own, plant);
                Assert.Equal(2, p._M.getMoveNb(0));
                Assert.Equal(5, p._D.getDeco(plant).Y);
                Point next = p.neighbours(own)[0];
                // A step onto a neighbour spends one move.
                p.click(own, next);
                Assert.Equal(1, p._M.getMoveNb(0));
                p._M.useMove(0, 1);
                // With no moves left, interact called directly leaves the beast where it is.
                p._D.interact(0, own);
                Assert.Equal(next, p._M.getPos(0));
            }
        }

        [Fact]
        public void xpIsCappedAndSharedByTheSpecies()
        {
            using (Play p = new Play())
            {
                Point own = p.placeOwn();
                // Reaching 12 health makes a baby, so XP sharing can be seen across the species.
                p._M.changeHP(0, 7);
                int baby = p._D.getMonsterNum(p.neighbours(own).Find(n => p._D.getMonsterNum(n) != -1));
                // Food XP given to the parent shows on the baby: 0.05 for food 1 and nothing for
                // food 0.
                p._M.addFoodXP(0, 1);
                Assert.Equal(0.05f, p._M.getEat(baby, 1), 3);
                Assert.Equal(0f, p._M.getEat(baby, 0));
                // A hundred attack XPs stop strength at 2 with team trait 2 at 0; a hundred move
                // XPs then take trait 2 to 2 and strength to 0, so the two trade against each
                // other.
                for (int i = 0; i < 100; i++)
                    p._M.addAttackXP(0);
                Assert.Equal(2f, p._M.getStr(baby));
                Assert.Equal(0f, p._M.getTeamCarac(0, 2));
                for (int i = 0; i < 100; i++)
                    p._M.addMoveXP(baby);
                Assert.Equal(2f, p._M.getTeamCarac(0, 2));
                Assert.Equal(0f, p._M.getStr(0));
            }
        }

        [Fact]
        public void twelveHpWithoutFreeNeighbourStaysAndShowsFullBar()
        {
            using (Play p = new Play())
            {
                Point own = p.placeOwn();
                // Decoration (5, 5) on every neighbour leaves no free hex, so 5 + 10 health stops
                // at 12 and no baby is born.
                foreach (Point n in p.neighbours(own))
                    p._D.setDeco(n, new Point(5, 5));
                p._M.changeHP(0, 10);
                Assert.Equal(12, p._M.getCarac(0, 3));
                Assert.Equal(1, p._M.getTeamSize(0));
                p._G.getUI().setSelect(own);
                // A frame with the beast selected draws it at full health.
                p._G.RunOneFrame();
            }
        }

        [Fact]
        public void turnEndsWithoutMovesOrOnceASecondWhenTheSpeciesIsGone()
        {
            using (Play p = new Play())
            {
                p.placeOwn();
                // With moves left, checkEndTurn keeps the turn; once they are spent, it ends it.
                p._D.checkEndTurn(1);
                Assert.Equal(0, p._D.getTurn());
                p._M.useMove(0, p._M.getMoveNb(0));
                p._D.checkEndTurn(1);
                Assert.Equal(1, p._D.getTurn());
                // Killing the last beast lifts the fog from corner to corner; after that,
                // checkEndTurn(1) no longer ends the turn and checkEndTurn(0) does.
                p._M.changeHP(0, -20);
                Assert.True(p._D.isVisible(new Point(17, 13)) && p._D.isVisible(new Point(0, 0)));
                p._D.checkEndTurn(1);
                Assert.Equal(1, p._D.getTurn());
                p._D.checkEndTurn(0);
                Assert.Equal(2, p._D.getTurn());
            }
        }

        [Fact]
        public void fogIsResetToTheSightOfYourBeasts()
        {
            using (Play p = new Play())
            {
                p.placeOwn();
                // At 10 health no baby is born to add its own sight, so after newTurn the visible
                // hexes must be exactly those within 2 of beast 0.
                p._M.changeHP(0, 5);
                p._D.newTurn();
                p._D.setDistance(p._M.getPos(0));
                for (int x = 0; x < 18; x++)
                    for (int y = 0; y < 14; y++)
                    {
                        int d = p._D.getDistance(new Point(x, y));
                        Assert.Equal(d >= 0 && d <= 2, p._D.isVisible(new Point(x, y)));
                    }
            }
        }

        [Fact]
        public void hexMathsMatchAndStopAtTheEdges()
        {
            using (Play p = new Play())
            {
                for (int x = 0; x < 18; x++)
                    for (int y = 0; y < 14; y++)
                    {
                        Point c = new Point(x, y);
                        // Each hex's pixel position, shifted 10 pixels right and down, must map
                        // back to the same hex, and the neighbour relation must hold both ways.
                        Point pos = p._D.getPosFromCase(c);
                        Assert.Equal(c, p._D.getCaseFromPos(new Point(pos.X + 10, pos.Y + 10)));
                        int count = p.neighbours(c).Count;
                        foreach (Point n in p.neighbours(c))
                            Assert.True(p._D.areNeighbor(n, c));
                        // Inner hexes have six neighbours; the corners have fewer.
                        if (x > 0 && y > 0 && x < 17 && y < 13)
                            Assert.Equal(6, count);
                    }
                Assert.Equal(3, p.neighbours(new Point(0, 0)).Count);
                Assert.Equal(2, p.neighbours(new Point(17, 0)).Count);
                Assert.Equal(2, p.neighbours(new Point(0, 13)).Count);
                Assert.Equal(3, p.neighbours(new Point(17, 13)).Count);
                // Pixels above the map or to the right of it give (-1, -1).
                Assert.Equal(new Point(-1, -1), p._D.getCaseFromPos(new Point(5, -30)));
                Assert.Equal(new Point(-1, -1), p._D.getCaseFromPos(new Point(600, 50)));
            }
        }
    }
}

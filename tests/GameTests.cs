using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Battle_Field.Tests
{
    // One class only: every test redirects the Console and runs the real Program.Main.
    public class GameTests
    {
        class Reader : TextReader
        {
            public Func<string> Next;
            public override string ReadLine()
            {
                return Next();
            }
        }

        class Game
        {
            public string[] Answers;
            public HashSet<int> Strengths = new HashSet<int>();
            public bool EdgeCut;
        }

        // The last board printed in the text, a row of cell characters ('-', 'X' or a strength) per line.
        static char[][] LastBoard(string text)
        {
            char[][] rows = text.Split('\n').Where(line => line.Contains('|'))
                .Select(line => line.Substring(line.IndexOf('|') + 1).Replace(" ", "").ToCharArray()).ToArray();
            return rows.TakeLast(rows.Length == 0 ? 0 : rows[^1].Length).ToArray();
        }

        static bool IsMine(char cell)
        {
            return cell >= '1' && cell <= '5';
        }

        static string Find(char[][] board, Predicate<char> fits)
        {
            for (int i = 0; i < board.Length; i++)
            {
                int j = Array.FindIndex(board[i], fits);
                if (j >= 0)
                {
                    return i + " " + j;
                }
            }
            return null;
        }

        static string AnyMine(char[][] board, int move)
        {
            return Find(board, IsMine);
        }

        // a and b are the row and column distances, at most 2, from the mine.
        static bool InPattern(int strength, int a, int b)
        {
            return strength switch
            {
                1 => a == b && a <= 1,
                2 => a <= 1 && b <= 1,
                3 => a + b <= 2,
                4 => a + b <= 3,
                _ => true
            };
        }

        // Plays one game, answering each prompt with a move chosen from the board last printed, and checks
        // every answer against a model of the board: a move on a live mine is answered with the board with
        // the mine's pattern turned to X, any other move with "Invalid move!" and no change.
        static Game Play(int size, Func<char[][], int, string> choose)
        {
            var output = new StringWriter();
            var moves = new List<string>();
            var reader = new Reader();
            reader.Next = () =>
            {
                if (output.ToString().EndsWith("n = "))
                {
                    return size.ToString();
                }
                // Null, once no mine is left or after too many moves, makes a game that does not end throw.
                moves.Add(moves.Count > 200 ? null : choose(LastBoard(output.ToString()), moves.Count));
                return moves[^1];
            };
            Console.SetOut(output);
            Console.SetIn(reader);
            Assembly.Load("Battle_Field").EntryPoint.Invoke(null, new object[] { new string[0] });

            var game = new Game { Answers = output.ToString().Split("Please enter coordinates: ") };
            Assert.Equal(moves.Count + 1, game.Answers.Length);
            char[][] board = LastBoard(game.Answers[0]);
            int count = 0;
            for (int m = 0; m < moves.Count; m++)
            {
                string[] arr = moves[m].Split(' ');
                int r = -1, c = -1;
                if (arr.Length != 2 || !int.TryParse(arr[0], out r) || !int.TryParse(arr[1], out c)
                    || r < 0 || r >= size || c < 0 || c >= size || !IsMine(board[r][c]))
                {
                    Assert.Equal("Invalid move!\n", game.Answers[m + 1]);
                    continue;
                }
                int strength = board[r][c] - '0';
                game.Strengths.Add(strength);
                for (int i = r - 2; i <= r + 2; i++)
                {
                    for (int j = c - 2; j <= c + 2; j++)
                    {
                        if (!InPattern(strength, Math.Abs(i - r), Math.Abs(j - c)))
                        {
                            continue;
                        }
                        if (i < 0 || i >= size || j < 0 || j >= size)
                        {
                            game.EdgeCut = true;
                        }
                        else
                        {
                            board[i][j] = 'X';
                        }
                    }
                }
                count++;
                Assert.Equal(board, LastBoard(game.Answers[m + 1]));
            }
            Assert.Null(Find(board, IsMine));
            Assert.EndsWith($"Game over. Detonated mines: {count}\n", game.Answers[^1]);
            return game;
        }

        [Fact]
        public void StartShowsTenByTenBoardOfMines()
        {
            string start = Play(10, AnyMine).Answers[0];
            string[] lines = start.Split('\n');
            Assert.Equal("Welcome to \"Battle Field\" game.", lines[0]);
            Assert.Equal("Enter battle field size: n =   0 1 2 3 4 5 6 7 8 9 ", lines[1]);
            Assert.Equal("  " + new string('-', 19), lines[2]);
            for (int i = 0; i < 10; i++)
            {
                Assert.Matches("^" + i + @"\|([-1-5] ){10}$", lines[3 + i]);
            }
            Assert.InRange(LastBoard(start).SelectMany(row => row).Count(IsMine), 15, 29);
        }

        [Fact]
        public void EachMineMoveGetsNewBoardUntilGameOver()
        {
            Game game = Play(10, AnyMine);
            Assert.EndsWith($"Game over. Detonated mines: {game.Answers.Length - 1}\n", game.Answers[^1]);
            // A 1x1 board gets no mine, so the game is over at once, with no prompt.
            Play(1, AnyMine);
        }

        [Fact]
        public void InvalidMovesAreRefusedAndBoardKept()
        {
            Game game = Play(10, (board, move) => move switch
            {
                0 => "",
                1 => "3",
                2 => "a b",
                3 => "10 0",
                4 => "0 -1",
                5 => Find(board, cell => cell == '-'),
                7 => Find(board, cell => cell == 'X'),
                _ => AnyMine(board, move)
            });
            Assert.Equal(7, game.Answers.Count(answer => answer == "Invalid move!\n"));
        }

        // Small games until all five strengths and a blast cut by the board's edge are seen.
        [Fact]
        public void BlastClearsPatternOfEachStrength()
        {
            var seen = new HashSet<int>();
            bool edgeCut = false;
            for (int games = 0; games < 200 && (seen.Count < 5 || !edgeCut); games++)
            {
                Game game = Play(5, (board, move) => Find(board, cell => IsMine(cell) && !seen.Contains(cell - '0')) ?? AnyMine(board, move));
                seen.UnionWith(game.Strengths);
                edgeCut |= game.EdgeCut;
            }
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, seen.OrderBy(s => s));
            Assert.True(edgeCut);
        }
    }
}

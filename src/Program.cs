/*
 * A console minefield game: it reads a board size n, scatters mines of strength 1 to 5 over an
 * n-by-n grid, prints the board and then loops on "row col" moves. The grid is the only shared
 * state: 0 is an empty cell, 1 to 5 is a live mine and -1 is a destroyed cell. Each valid move
 * detonates one mine, which marks a blast pattern around it as -1; the pattern grows with the
 * mine's strength. The game ends when no positive cell is left, and it reports how many moves
 * detonated a mine.
 */
using System;

namespace Battle_Field
{
    class Program
    {
        static void Main(string[] args)
        {
        	Console.Write("Welcome to \"Battle Field\" game.\nEnter battle field size: n = ");
            // A non-numeric size makes int.Parse throw; a size of zero or less is asked for again.
            int n = int.Parse(Console.ReadLine());
            while (n <= 0)
            {
                Console.Write("Enter battle field size: n = ");
                n = int.Parse(Console.ReadLine());
            }
            generator(n);
        }
        static void generator(int n)
        {
        	Random rn = new Random();
            
            
            // Next's upper bound is exclusive, so the percentage is 15 to 29. Multiplying before
            // dividing keeps precision, and the integer division truncates: n=5 with 20 gives
            // 25*20/100 = 5 mines, while n=1 gives at most 29/100 = 0 mines.
            int mines = n*n*rn.Next(15, 30)/100;
           
            int[,] matrica = new int[n,n];
            // Only empty cells take a mine, so no cell is counted twice. The count is always below
            // n*n, so a free cell always remains to be found.
            while (mines > 0)
            {
                int row = rn.Next(0, n);
                int col = rn.Next(0,n);
                if (matrica[row, col] == 0)
                {
                    // Strengths 1 to 5 match the cases handled in BOOM.
                    matrica[row,col] = rn.Next(1,6);
                    mines--;
                }
            }
            
            
            
            Print(matrica);
            Play(matrica);
       
        }
        /// <summary>
        /// Requires at least two tokens that parse as in-range indices, and ignores extra tokens.
        /// Split() breaks on every whitespace character, so "1  2" yields an empty middle token and
        /// is rejected.
        /// </summary>
        static bool IsInside(string[] arr, int[,] matrica)
        {
            int row, col;
            return arr.Length >= 2
                && int.TryParse(arr[0], out row) && int.TryParse(arr[1], out col)
                && row >= 0 && row < matrica.GetLength(0)
                && col >= 0 && col < matrica.GetLength(1);
        }
        static void Play(int[,] matrica)
        {
        	// The game starts only if some cell holds a positive strength; a small board can get no mine.
        	bool exists = false;
            foreach (int cell in matrica)
            {
                if (cell > 0)
                    exists = true;
            }
            int count = 0;
        	while (exists)
        	{
        		Print();
        		string[] arr = Console.ReadLine().Split();
                // Short-circuit evaluation means the int.Parse calls run only after IsInside has
                // accepted the tokens. A cell that is empty or already destroyed is refused.
                if (!IsInside(arr, matrica) || matrica[int.Parse(arr[0]), int.Parse(arr[1])] == -1 || matrica[int.Parse(arr[0]), int.Parse(arr[1])] == 0)
                {
                	Console.WriteLine("Invalid move!");
                }
                else
                {
              		BOOM(matrica,arr);
            		count++;
                	Print(matrica);
                	// Blasts set neighbouring mines to -1 without setting them off, so a full
                	// rescan decides whether any live mine remains. Count grows only with player
                	// moves.
                	exists = false;
                	for (int i = 0; i < matrica.GetLength(0); i++)
                	{
             			for (int j = 0; j < matrica.GetLength(1); j++)
             			{
             				if (matrica[i,j] > 0)
                        	exists = true;
             			}
                	}
               
                }
        	}
            Console.WriteLine($"Game over. Detonated mines: {count}");
        }
        
        /// <summary>
        /// Blast shapes by strength: 1 hits the four diagonals; 2 hits the full 3x3 square; 3 adds
        /// the four straight cells two steps away; 4 adds the eight knight-move cells; 5 adds the
        /// four corners two steps away, which gives the full 5x5 square. The switch reads the cell
        /// once, so marking the centre last does not change the case that runs. For example,
        /// strength 3 at (0,0) on a 5x5 board marks (0,0), (1,1), (0,1), (1,0), (0,2) and (2,0);
        /// the other targets fall off the board.
        /// </summary>
        static void BOOM(int[,] matrica, string[] arr)
        {
        	int r = int.Parse(arr[0]);
             int c = int.Parse(arr[1]);
             switch (matrica[r,c])
             {
             	case 1:
             		check(r - 1, c - 1,matrica);
             		check(r + 1, c - 1,matrica);
             		check(r - 1, c + 1,matrica);
             		check(r + 1, c + 1,matrica); 
             		check(r,c,matrica);
             		break;
             	case 2:
             		check(r - 1, c - 1,matrica);
             		check(r + 1, c - 1,matrica);
             		check(r - 1, c + 1,matrica);
             		check(r + 1, c + 1,matrica);
             		
             		
             		check(r , c - 1,matrica);
             		check(r + 1, c ,matrica);
             		check(r , c + 1,matrica);
             		check(r - 1, c,matrica);
             		
             		check(r,c,matrica);
             		break;
             	case 3:
             		check(r - 1, c - 1,matrica);
             		check(r + 1, c - 1,matrica);
             		check(r - 1, c + 1,matrica);
             		check(r + 1, c + 1,matrica);
             		
             		
             		check(r , c - 1,matrica);
             		check(r + 1, c ,matrica);
             		check(r , c + 1,matrica);
             		check(r - 1, c,matrica);
             		
             		
             		check(r , c - 2,matrica);
             		check(r + 2, c ,matrica);
             		check(r , c + 2,matrica);
             		check(r - 2, c,matrica);
             		
             		check(r,c,matrica);
             		break;
             	case 4:
             		check(r - 1, c - 1,matrica);
             		check(r + 1, c - 1,matrica);
             		check(r - 1, c + 1,matrica);
             		check(r + 1, c + 1,matrica);
             		
             		
             		check(r , c - 1,matrica);
             		check(r + 1, c ,matrica);
             		check(r , c + 1,matrica);
             		check(r - 1, c,matrica);
             		
             		
             		check(r , c - 2,matrica);
             		check(r + 2, c ,matrica);
             		check(r , c + 2,matrica);
             		check(r - 2, c,matrica);
             		
             		
             		check(r - 1, c - 2,matrica);
             		check(r - 1, c + 2,matrica);
             		check(r + 1, c - 2,matrica);
             		check(r + 1, c + 2,matrica);
             		
             		check(r + 2, c - 1,matrica);
             		check(r + 2, c + 1,matrica);
             		check(r - 2, c + 1,matrica);
             		check(r - 2, c - 1,matrica);
             		
             		check(r,c,matrica);
             		break;
             	case 5:
             		check(r - 1, c - 1,matrica);
             		check(r + 1, c - 1,matrica);
             		check(r - 1, c + 1,matrica);
             		check(r + 1, c + 1,matrica);
             		
             		
             		check(r , c - 1,matrica);
             		check(r + 1, c ,matrica);
             		check(r , c + 1,matrica);
             		check(r - 1, c,matrica);
             		
             		
             		check(r , c - 2,matrica);
             		check(r + 2, c ,matrica);
             		check(r , c + 2,matrica);
             		check(r - 2, c,matrica);
             		
             		check(r - 1, c - 2,matrica);
             		check(r - 1, c + 2,matrica);
             		check(r + 1, c - 2,matrica);
             		check(r + 1, c + 2,matrica);
             		
             		check(r + 2, c -1 ,matrica);
             		check(r + 2, c + 1,matrica);
             		check(r - 2, c + 1,matrica);
             		check(r - 2, c - 1,matrica);
             		
             		check(r + 2, c - 2,matrica);
             		check(r + 2, c + 2,matrica);
             		check(r - 2, c + 2,matrica);
             		check(r - 2, c - 2,matrica);
             		
             		check(r,c,matrica);
             		break;
             		
             }
        }
        /// <summary>
        /// Clips blast targets that fall outside the grid. Every in-bounds target becomes -1,
        /// whatever it held before.
        /// </summary>
        static void check(int mr, int mc, int[,] matrica)
        {
        		if (mr >= 0 && mr < matrica.GetLength(0) && mc >= 0 && mc < matrica.GetLength(1))
                {
                      matrica[mr, mc] = -1;
                }
        }
        /// <summary>
        /// The header prints one column number per row, which matches only because the board is
        /// square. The dash rule is 2n-1 characters wide, for example 9 for n=5.
        /// </summary>
        static void Print(int[,] matrica)
        {
        	Console.Write("  ");
        	for (int k = 0; k < matrica.GetLength(0) ; k++)
        	{
        		Console.Write(k+" ");
        	}
        	Console.WriteLine();
        	Console.Write("  ");
           Console.WriteLine(new string('-',matrica.GetLength(0) * 2 - 1));
            for (int i = 0; i < matrica.GetLength(0); i++)
            {
            Console.Write(i+"|");
                for (int j = 0; j < matrica.GetLength(1); j++)
                {
                    	   
                    // The whole board is shown with mine strengths visible: X for destroyed cells,
                    // - for empty cells and the number for live mines.
                    if (matrica[i, j] == -1)
                    {
                            Console.Write("X ");
                    }
                    else
                    {
                        	if (matrica[i, j] == 0)
                            {
                            	Console.Write("- ");
                            }
                            else
                            Console.Write(matrica[i, j] + " ");
                    }
                }
                Console.WriteLine();
            }
        }
        /// <summary>
        /// This parameterless overload only prompts for the next move.
        /// </summary>
        static void Print()
        {
        	Console.Write("Please enter coordinates: ");
        }
    }
}

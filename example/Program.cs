using System;
using System.Text;

namespace MandelbrotLib.Example
{
  /// <summary>
  /// Prints the default set as text: '#' where a point reached the iteration limit, '.' elsewhere.
  /// </summary>
  class Program
  {
    // The default set's grid size and iteration limit.
    const int kGrid = 100;
    const int kIterations = 100;

    static void Main()
    {
      MandelbrotSet set = new MandelbrotSet();
      set.Calculate();
      // One line per imaginary step, one character per real step.
      for (int ny = 0; ny < kGrid; ny++)
      {
        StringBuilder sb = new StringBuilder();
        for (int nx = 0; nx < kGrid; nx++)
          sb.Append(set[nx, ny] == kIterations ? '#' : '.');
        Console.WriteLine(sb.ToString());
      }
    }
  }
}

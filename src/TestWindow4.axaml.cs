/*
 * Code-behind for an Avalonia window. Its constructor only builds the controls declared in the
 * window's paired markup, so the window's layout and content are defined there rather than in C#.
 */
using Avalonia.Controls;

//-------------------------------------------------------
// For Avalonia Charts (LiveCharts2)
//-------------------------------------------------------
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Events;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Avalonia;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.VisualElements;
using SkiaSharp;
using DateTime = System.DateTime;
using Label = Avalonia.Controls.Label;

namespace TouchstonePro
{
   public partial class TestWindow4 : Window
   {
      public TestWindow4()
      {
         // InitializeComponent loads the paired markup; without it the window would open empty and
         // none of its named controls would exist.
         InitializeComponent();
      }
   }
}

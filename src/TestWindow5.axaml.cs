using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using System;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using MathNet.Numerics.Integration;
using TouchstonePro.Utilities;
using TouchstonePro.ViewModels;
using NuGet.Protocol.Core.Types;
using System.Diagnostics.Metrics;
using static System.Linq.Enumerable;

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
   public partial class TestWindow5 : Window
   {
      /// <summary>
      /// Second single-chart test window, same layout as TestWindow4. The XAML again creates a
      /// fresh MainViewModel for its DataContext, not shared with other windows.
      /// </summary>
      public TestWindow5()
      {
         // Loads the XAML. LvChart1 and the DataContext are created here and cannot be found
         // before this call returns.
         InitializeComponent();
      }
   }
}

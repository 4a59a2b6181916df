using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ingress
{
    /// <summary>
    /// The grid and cell makers the tooltip grids are built from: a grid of auto-sized rows and
    /// three columns (label, value, head), each cell a text block placed at its row and column.
    /// </summary>
    partial class TooltipBuilder
    {
        private static Grid NewGrid(int rows)
        {
            Grid grid = new Grid();
            for (int i = 0; i < rows; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int i = 0; i < 3; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

        /// <summary>
        /// The hour rows plus, when asked, one remark row whose value column is wide enough for a
        /// long remark to wrap rather than stretch the tooltip.
        /// </summary>
        private static Grid AddGridDefinition(int rows, bool withRemark, int remarkLength)
        {
            Grid grid = NewGrid(withRemark ? rows + 1 : rows);
            if (withRemark && remarkLength > 40)
                grid.ColumnDefinitions[1].Width = new GridLength(250);
            return grid;
        }

        private static TextBlock CreateTextBlock(string text, int row, int column)
        {
            TextBlock textBlock = new TextBlock { Text = text };
            Grid.SetRow(textBlock, row);
            Grid.SetColumn(textBlock, column);
            return textBlock;
        }

        private static TextBlock AddLabelWColor(string text, int row, int column, Brush foreground)
        {
            TextBlock textBlock = CreateTextBlock(text, row, column);
            textBlock.Foreground = foreground;
            return textBlock;
        }

        private static TextBlock CreateWrappedTextBlock(string text, int row, int column)
        {
            TextBlock textBlock = CreateTextBlock(text, row, column);
            textBlock.TextWrapping = TextWrapping.Wrap;
            return textBlock;
        }

        private static TextBlock CreateResultTextBlock(string text, int row, int column)
        {
            TextBlock textBlock = CreateTextBlock(text, row, column);
            textBlock.FontWeight = row == 0 ? FontWeights.Bold : FontWeights.Normal;
            return textBlock;
        }

        private static TextBlock CreateStatusTextBlock(string text, int row, int column)
        {
            TextBlock textBlock = CreateTextBlock(text, row, column);
            textBlock.Foreground = text == "Error" ? Brushes.Red : Brushes.Green;
            return textBlock;
        }
    }
}

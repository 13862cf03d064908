using System.Windows;
using System.Windows.Controls;

namespace GarvaNor
{
    /// <summary>
    /// Логика взаимодействия для BottomPanel.xaml
    /// </summary>
    public partial class BottomPanel : UserControl
    {
        public BottomPanel()
        {
            // Loads the XAML that creates the Timeline and ToggleButton fields, so they are null
            // before this call.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the password prompt view, named in the View attribute of
 * PasswordDialogContentVm; it only loads its XAML.
 */
using GUISDK.GuiEngine;
using System.Windows;
using System.Windows.Controls;

namespace GarvaNor
{
    /// <summary>
    /// Логика взаимодействия для PasswordDialogContent.xaml
    /// </summary>
    public partial class PasswordDialogContent : UserControl
    {
        public PasswordDialogContent()
        {
            InitializeComponent();
        }
    }
}

using GUISDK.GuiEngine;

namespace GarvaNor
{
    /// <summary>
    /// Локальная ViewModel для окна диалога запроса пароля
    /// </summary>
    [View(typeof(PasswordDialogContent))]
    public class PasswordDialogContentVm : ViewModelWithOkCancelOptions
    {
        /// <summary>
        /// The second base argument is passed empty.
        /// </summary>
        public PasswordDialogContentVm()
            : base(Localization.Strings.GarvaNor.Main.PasswordDialogTitle, "")
        {
            // Starts empty rather than null so bindings and readers of Password never see null.
            Password = string.Empty;
        }

        /// <summary>
        /// Пароль для открытия архива
        /// </summary>
        public string Password
        {
            // Stored through the base notify helpers so the view is told of each change.
            get => NotifyPropertyGet(() => Password);
            set => NotifyPropertySet(() => Password, value);
        }
    }
}

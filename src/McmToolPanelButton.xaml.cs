/*
 * A base side-panel button that shows a text and an optional icon through dependency properties,
 * and raises SelectedByUser on a mouse press. It manages one content instance: GetContent asks the
 * subclass for content through TryGetContentInternal and keeps the current ContentInstance when
 * nothing new comes back. Undockable content gets an Undocked handler that disposes and clears
 * ContentInstance, so the next GetContent builds fresh content. Dispose deselects the button,
 * drops the handlers and disposes the content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Gardalor.GUI;
using GUISDK;
using GUISDK.SidePanel;

namespace GarvaNor
{
	/// <summary>
	/// Логика взаимодействия для McmToolPanelButton.xaml
	/// </summary>
	public partial class McmToolPanelButton : UserControl, IDisposable, ISidePanelButton
	{
		#region Fields

        /// <summary>
        /// The dependency properties let XAML bind to the button. The icon starts collapsed and the
        /// flags start false, and these properties bind two-way by default.
        /// </summary>
        public static readonly DependencyProperty ImageVisibilityProperty =
            DependencyProperty.Register("ImageVisibility", typeof(Visibility), typeof(McmToolPanelButton), new FrameworkPropertyMetadata(Visibility.Collapsed, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(McmToolPanelButton));

		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(McmToolPanelButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty IsShortcutViewProperty =
			DependencyProperty.Register("IsShortcutView", typeof(bool), typeof(McmToolPanelButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty IsMinimizedProperty =
			DependencyProperty.Register("IsMinimized", typeof(bool), typeof(McmToolPanelButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        #endregion

        #region Constructor

        /// <summary>
        /// The icon is made visible only when a geometry is given. The width is fixed at 295 either
        /// way.
        /// </summary>
        public McmToolPanelButton(string text, Geometry image)
        {
            InitializeComponent();
            Text = text;
            if (image != null)
            {
                ImagePath.Data = image;
                ImageVisibility = Visibility.Visible;
            }

            this.Width = 295;

            MouseDown += OnMouseDown;
        }

        public McmToolPanelButton(string text)
            : this(text, null)
        {
        }

		#endregion

		#region Events
		public event Action SelectedByUser;
		#endregion

		#region Properties

		/// <summary>
		/// The base button cannot be unselected; subclasses override this.
		/// </summary>
		public virtual bool CanUnselect
		{
            get { return false; }
		}

		public Visibility ImageVisibility
		{
			get { return (Visibility)GetValue(ImageVisibilityProperty); }
			set { SetValue(ImageVisibilityProperty, value); }
		}

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public bool IsShortcutView
		{
			get { return (bool)GetValue(IsShortcutViewProperty); }
			set { SetValue(IsShortcutViewProperty, value); }
		}

		public bool IsMinimized
		{
			get { return (bool)GetValue(IsMinimizedProperty); }
			set { SetValue(IsMinimizedProperty, value); }
		}

		protected virtual bool UseHorizontalAligmentStretch
		{
			get { return false; }
		}

		/// <summary>
		/// Only GetContent and OnContentUndocked change this value.
		/// </summary>
		protected IUndockableContent ContentInstance
		{
			get;
			private set;
		}

		public bool PlaceContentAboutButton
		{
			get;
			set;
		}

		#endregion

		#region Methods
		/// <summary>
		/// The empty using block disposes ContentInstance when one exists; a null instance is
		/// skipped by using.
		/// </summary>
		public virtual void Dispose()
		{
			IsSelected = false;
			SelectedByUser = null;
			MouseDown -= OnMouseDown;

			using (ContentInstance)
			{

			}
		}

		public void UpdateSize(bool isMinimized)
		{
			// ignore
		}

		/// <summary>
		/// On the first call, a subclass's new content is stored and gets the Undocked handler. A
		/// later call that returns the same instance, or null as in the base class, keeps the
		/// current ContentInstance, which may itself be null. The handler is attached again in that
		/// case, which is harmless because AddDetachedEvent removes it first.
		/// </summary>
		public ICloseableContent GetContent()
		{
            var newUndockableContent = TryGetContentInternal();
            //если контент не менялся или не задан, то используем текущий
            if ((newUndockableContent == null) || (ContentInstance == newUndockableContent))
			{
				AddDetachedEvent(ContentInstance);
				return ContentInstance;
			}

			ContentInstance = newUndockableContent;

			AddDetachedEvent(ContentInstance);

			return ContentInstance;
		}

		protected virtual IUndockableContent TryGetContentInternal()
		{
			return null;
		}

		void ISidePanelButton.OnResizedSidePanel(SizeChangedEventArgs sizeChangedEventArgs)
		{
			// ignore
		}

		/// <summary>
		/// Removing before adding keeps a single subscription, although this runs on every
		/// GetContent call. Content that is not undockable gets no handler.
		/// </summary>
		void AddDetachedEvent(IUndockableContent undockableContent)
		{
			if (undockableContent == null)
				return;

			if (undockableContent.IsUndockable == false)
				return;

			undockableContent.Undocked -= OnContentUndocked;
			undockableContent.Undocked += OnContentUndocked;
		}

		/// <summary>
		/// A press anywhere on the control counts as a selection. The null check covers the case
		/// with no subscribers.
		/// </summary>
		private void OnMouseDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
		{
			if (SelectedByUser != null)
				SelectedByUser();
		}

        /// <summary>
        /// Clearing the field after disposal makes the next GetContent create new content instead
        /// of returning the undocked one.
        /// </summary>
        private void OnContentUndocked()
        {
            ContentInstance.Dispose();
            ContentInstance = null;
        }

        #endregion
    }
}

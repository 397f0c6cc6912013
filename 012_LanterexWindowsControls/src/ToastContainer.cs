/*
 * Groups toasts into collections keyed by a string id and shows the collection that matches the
 * container's Id. A static dictionary maps each id to one ObservableCollection, so containers with
 * the same Id share items with each other and with every MakeToast call that names that id. A
 * container starts on the collection for the empty id and switches when its Id changes.
 */
using Lanterex.Windows.Controls.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Lanterex.Windows.Controls
{
    public class ToastContainer : ContentControl
    {
        #region Fields

        /// <summary>
        /// Entries are created on first lookup and never removed, so a collection outlives the
        /// containers that showed it.
        /// </summary>
        private static readonly Dictionary<String, ObservableCollection<Toast>> ToastCollections = new Dictionary<string, ObservableCollection<Toast>>();

        #endregion

        #region Dependency Properties

        public static DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(String), typeof(ToastContainer), new PropertyMetadata(String.Empty, OnContainerIdChanged));
        public static DependencyProperty ToastItemsProperty = DependencyProperty.Register("ToastItems", typeof (ObservableCollection<Toast>), typeof (ToastContainer), new PropertyMetadata(new ObservableCollection<Toast>()));

        #endregion

        #region Dependency Callbacks

        private static void OnContainerIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (ToastContainer)d;

            // Example: setting Id to "main" swaps ToastItems to the "main" collection, creating it
            // if that id was not used before.
            c.ToastItems = GetToastCollection((String)e.NewValue);
        }

        #endregion

        #region Properties

        public String Id
        {
            get { return this.GetValue(IdProperty).ToString(); }
            set { this.SetValue(IdProperty, value); }
        }

        public ObservableCollection<Toast> ToastItems
        {
            get { return (ObservableCollection<Toast>)this.GetValue(ToastItemsProperty); }
            set { this.SetValue(ToastItemsProperty, value); }
        }

        #endregion

        #region Static Constructor

        static ToastContainer()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToastContainer), new FrameworkPropertyMetadata(typeof(ToastContainer)));
        }

        #endregion

        #region Constructor

        public ToastContainer()
        {
            // Id still holds its default empty string here, so a new container first shows the ""
            // collection until its Id is set.
            ToastItems = GetToastCollection(this.Id);
        }

        #endregion

        #region Private Methods

        private static ObservableCollection<Toast> GetToastCollection(String id)
        {
            ObservableCollection<Toast> toastCollection;

            // A null id makes TryGetValue throw, because Dictionary rejects null keys.
            if (!ToastCollections.TryGetValue(id, out toastCollection))
            {
                toastCollection = new ObservableCollection<Toast>();

                ToastCollections.Add(id, toastCollection);
            }

            return toastCollection;
        }

        #endregion

        #region Static Methods

        public static void MakeToast(String primaryMessage, String secondaryMessage, ToastType type, String containerId = "")
        {
            // The lookup and the add run on the application dispatcher, so a caller on any thread
            // reaches the shared dictionary and collection only through it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var owner = GetToastCollection(containerId);

                owner.Add(new Toast(type, primaryMessage, secondaryMessage, owner));
            });
        }

        #endregion

    }
}

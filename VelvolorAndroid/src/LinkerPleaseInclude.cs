using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.App;
using Android.Media;
using Android.Text;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Plugins;
using MvvmCross.Core;
using MvvmCross.Plugins.Messenger;
using System.Windows.Input;
using Android.Views;
using MvvmCross.Platform.IoC;

namespace Velvolor.Android {
    // This class never gets called. It's only used to preserve Types that are lost during compilation
    public class LinkerPleaseInclude {
        /// <summary>
        /// Each member refers to events and properties that bindings reach only by reflection, so
        /// the linker keeps them.
        /// </summary>
        public void Include(Button button) {
            // Appending "" touches both the getter and setter of Text.
            button.Click += (s, e) => button.Text = button.Text + "";
        }

        public void Include(CheckBox checkBox) {
            // Reading and writing Checked keeps both accessors.
            checkBox.CheckedChange += (sender, args) => checkBox.Checked = !checkBox.Checked;
        }

        public void Include(Switch @switch) {
            @switch.CheckedChange += (sender, args) => @switch.Checked = !@switch.Checked;
        }

        public void Include(View view) {
            view.Click += (s, e) => view.ContentDescription = view.ContentDescription + "";
        }

        public void Include(TextView text) {
            text.AfterTextChanged += (sender, args) => text.Text = text.Text + "";
            text.Hint = text.Hint + "";
        }

        public void Include(CheckedTextView text) {
            text.AfterTextChanged += (sender, args) => text.Text = text.Text + "";
            text.Hint = text.Hint + "";
        }

        public void Include(CompoundButton cb) {
            cb.CheckedChange += (sender, args) => cb.Checked = !cb.Checked;
        }

        public void Include(SeekBar sb) {
            // Touches Progress read and write alongside the ProgressChanged event.
            sb.ProgressChanged += (sender, args) => sb.Progress = sb.Progress + 1;
        }

        public void Include(RadioGroup radioGroup) {
            radioGroup.CheckedChange += (sender, args) => radioGroup.Check(args.CheckedId);
        }

        public void Include(RadioButton radioButton) {
            radioButton.CheckedChange += (sender, args) => radioButton.Checked = args.IsChecked;
        }

        public void Include(RatingBar ratingBar) {
            ratingBar.RatingBarChange += (sender, args) => ratingBar.Rating = 0 + ratingBar.Rating;
        }

        public void Include(Activity act) {
            act.Title = act.Title + "";
        }

        public void Include(INotifyCollectionChanged changed) {
            // Reads every event-args member the binding layer reads so none of them are stripped.
            changed.CollectionChanged += (s, e) => {
                string res = e.Action + (e.NewItems?.ToString()) + e.NewStartingIndex + (e.OldItems?.ToString()) + e.OldStartingIndex;
            };
        }

        public void Include(ICommand command) {
            command.CanExecuteChanged += (s, e) => {
                // Keeps CanExecute, Execute and CanExecuteChanged, which command bindings call.
                if (command.CanExecute(null))
                    command.Execute(null);
            };
        }

        public void Include(MvxPropertyInjector injector) {
            // Keeps the parameterless constructor used when the IoC container builds this by
            // reflection.
            injector = new MvxPropertyInjector();
        }

        public void Include(INotifyPropertyChanged changed) {
            changed.PropertyChanged += (sender, e) => {
                var test = e.PropertyName;
            };
        }

        public void Include(MvxTaskBasedBindingContext context) {
            context.Dispose();
            // Keeps both the constructor and Dispose of the binding context.
            new MvxTaskBasedBindingContext().Dispose();
        }

        public void Include(MvxNavigationService service, IMvxViewModelLoader loader) {
            // Keeps the navigation service constructor that dependency injection calls.
            service = new MvxNavigationService(null, loader);
        }
    }
}

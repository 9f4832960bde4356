/*
 * Provides property change notification for the view models and a close signal: CloseWindowFlag
 * goes from null to true and then flips on each CloseWindow call, queued on the dispatcher at
 * Background priority. The result argument of CloseWindow is not used.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;


namespace XtuCLI.ViewModel
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        private bool? closeWindowFlag;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool? CloseWindowFlag
        {
            get { return closeWindowFlag; }
            set
            {
                closeWindowFlag = value;
                RaisePropertyChanged("CloseWindowFlag");
            }
        }

        /// <summary>
        /// This can be overruled by objects that derive from this base class
        /// </summary>
        public virtual void CloseWindow(bool? result = true)
        {
            Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Background,
                    new Action(() => CloseWindowFlag = (CloseWindowFlag == null) ? true : !CloseWindowFlag));
        }

        internal void RaisePropertyChanged(string prop)
        {
            // Checks for subscribers first, so raising with no bound view does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
    }
}

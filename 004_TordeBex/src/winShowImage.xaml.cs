/*
 * Dialog window that holds a byte array in Image and raises PropertyChanged when it is replaced,
 * so XAML bindings on the window can pick up the new image data; its one action closes the window.
 */
using System.ComponentModel;
using System.Windows;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winShowImage.xaml
    /// </summary>
    public partial class winShowImage : Window, INotifyPropertyChanged
    {
        private byte[] _image;
        public byte[] Image
        {
            get
            {
                return _image;
            }
            set
            {
                // Arrays compare by reference here, so a different array with equal bytes still
                // counts as a change and notifies.
                if (_image != value)
                {
                    _image = value;
                    OnPropertyChanged("Image");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public winShowImage()
        {
            InitializeComponent();
        }
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}

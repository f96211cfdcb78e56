using System.ComponentModel;

namespace QualeMex.Shared
{
    /// <summary>
    /// Edit mode of one window, shared by all of its view models. Read-only is the opposite of
    /// edit mode, so both change together.
    /// </summary>
    public class EditState : INotifyPropertyChanged
    {
        private bool _isEditMode;

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                if (_isEditMode == value)
                    return;
                _isEditMode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEditMode)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsReadOnly)));
            }
        }

        public bool IsReadOnly => !_isEditMode;

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

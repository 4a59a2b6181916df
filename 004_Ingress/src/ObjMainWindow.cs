/*
 * Holds display state for the main window, such as date and time formats, the date mask type, the
 * software title and a user data count with a visibility flag, so that WPF bindings can read it.
 * Each property setter stores the value and then calls NotifyPropertyChanged, which raises
 * PropertyChanged with that property's name so bound controls refresh. Today is the one setter
 * that does not raise the event, so controls already bound to it keep showing the old value until
 * they reread it.
 */
using DevExpress.Xpf.Editors;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Ingress
{
    public partial class ObjMainWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are read and written only through the properties below, so changing a
        /// field directly skips the change notification.
        /// </summary>
        private string systemDateFormat;
        private string systemTimeFormat;
        private string today;
        private string softwareTitle;
        private string userDataCount;
        private bool userDataCountVisibility;
        private MaskType dateMaskType;
        public string SystemDateFormat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return systemDateFormat;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                systemDateFormat = value;
                // The name passed here must match the property name exactly, or WPF bindings to
                // this property will not refresh.
                NotifyPropertyChanged(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285532));
            }
        }

        public string SystemTimeFormat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return systemTimeFormat;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                systemTimeFormat = value;
                NotifyPropertyChanged(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285568));
            }
        }

        public string Today
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return today;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // No notification is raised, so a new value is only seen by controls that read
                // Today afterwards.
                today = value;
            }
        }

        public MaskType DateMaskType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return dateMaskType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dateMaskType = value;
                // Raised after the field is assigned, so handlers that read DateMaskType see the
                // new value.
                NotifyPropertyChanged(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285604));
            }
        }

        public string SoftwareTitle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return softwareTitle;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                softwareTitle = value;
                NotifyPropertyChanged(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285632));
            }
        }

        public string UserDataCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return userDataCount;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                userDataCount = value;
                // The count is kept as a string, so callers must format the number before
                // assigning it.
                NotifyPropertyChanged(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285662));
            }
        }

        public bool UserDataCountVisibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return userDataCountVisibility;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                userDataCountVisibility = value;
                // A plain bool; any conversion to a WPF Visibility value has to happen in the
                // binding.
                NotifyPropertyChanged(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(285692));
            }
        }

        /// <summary>
        /// Applies DebuggerBrowsable to the compiler-generated delegate field, so the debugger does
        /// not show the event's backing field.
        /// </summary>
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised. A value that does not
            // change still raises the event, because setters never compare old and new values.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

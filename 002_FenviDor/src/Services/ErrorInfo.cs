/*
 * Describes one error entry and how to navigate to its cause. Each instance records an error type,
 * description, source, name and role. It also records a target object, or an owner plus property
 * name whose value becomes the target at construction. Those fields, but not location or
 * callbacks, define value equality and hashing, so duplicates collapse in sets or through
 * ErrorInfoComparer. LocationSource supplies a location descriptor. Locate either queues a custom
 * action on the UI dispatcher or hands target, owner and property to LocationService.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Csla.Reflection;
using Torvoto.Model;
using FenviDor.Locating;
using FenviDor.Workbench;

namespace FenviDor.Services
{
    public class ErrorInfo : PropertyChangedBase,IEquatable<ErrorInfo>
    {
        /// <summary>
        /// The object the error refers to. It is either passed in, or read from _targetOwner's
        /// property named _targetProperty during construction.
        /// </summary>
        private readonly object _target;
        private readonly object _targetOwner;
        /// <summary>
        /// When set, Locate queues this on the dispatcher instead of calling LocationService.
        /// </summary>
        private readonly Action _locateAction;
        private ErrorType _errorType;
        private string _description;
        private ILocationDescriptor _locationSource;
        /// <summary>
        /// Fixed location text. LocationSource wraps it only when the constructor built no combined
        /// descriptor.
        /// </summary>
        private readonly string _location;
        public string Name { get; set; }
        public object Source { get; set; }
        private readonly string _targetProperty;


        /// <summary>
        /// Equal when target, owner, type, description, Source, Name, property and Role all match.
        /// _locateAction, _location, Mute, DismissOnLocated and ActionAfterLocating are ignored.
        /// Strings compare ordinally, and objects use their own Equals.
        /// </summary>
        public bool Equals(ErrorInfo other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(_target, other._target) && Equals(_targetOwner, other._targetOwner) && _errorType == other._errorType && string.Equals(_description, other._description) && Equals(Source, other.Source) && string.Equals(Name, other.Name) && string.Equals(_targetProperty, other._targetProperty) && string.Equals(Role, other.Role);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires an exact type match, so a subclass instance never equals a plain ErrorInfo
            // even when every field matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ErrorInfo) obj);
        }

        /// <summary>
        /// Mixes the same eight fields as Equals, so equal instances hash alike. Null fields
        /// contribute 0, and unchecked lets the multiply-by-397 wrap on overflow. Name, Source and
        /// Role are settable, so changing them after insertion into a hashed collection moves the
        /// instance's hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (_target != null ? _target.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (_targetOwner != null ? _targetOwner.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (int) _errorType;
                hashCode = (hashCode*397) ^ (_description != null ? _description.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Source != null ? Source.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (_targetProperty != null ? _targetProperty.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Role != null ? Role.GetHashCode() : 0);
                return hashCode;
            }
        }

        private static readonly IEqualityComparer<ErrorInfo> ErrorInfoComparerInstance = new ErrorInfoEqualityComparer();

        /// <summary>
        /// Compares the same fields as Equals, in a different order. It is exposed through
        /// ErrorInfoComparer for collections that take an explicit IEqualityComparer.
        /// </summary>
        private sealed class ErrorInfoEqualityComparer : IEqualityComparer<ErrorInfo>
        {
            public bool Equals(ErrorInfo x, ErrorInfo y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (ReferenceEquals(x, null))
                {
                    return false;
                }
                if (ReferenceEquals(y, null))
                {
                    return false;
                }
                if (x.GetType() != y.GetType())
                {
                    return false;
                }
                return Equals(x._target, y._target) && Equals(x._targetOwner, y._targetOwner) && x._errorType == y._errorType && string.Equals(x._targetProperty, y._targetProperty) && string.Equals(x._description, y._description) && string.Equals(x.Name, y.Name) && Equals(x.Source, y.Source) && Equals(x.Role, y.Role);
            }

            public int GetHashCode(ErrorInfo obj)
            {
                unchecked
                {
                    var hashCode = (obj._target != null ? obj._target.GetHashCode() : 0);
                    hashCode = (hashCode*397) ^ (obj._targetOwner != null ? obj._targetOwner.GetHashCode() : 0);
                    hashCode = (hashCode*397) ^ (int) obj._errorType;
                    hashCode = (hashCode*397) ^ (obj._targetProperty != null ? obj._targetProperty.GetHashCode() : 0);
                    hashCode = (hashCode*397) ^ (obj._description != null ? obj._description.GetHashCode() : 0);
                    hashCode = (hashCode*397) ^ (obj.Name != null ? obj.Name.GetHashCode() : 0);
                    hashCode = (hashCode*397) ^ (obj.Source != null ? obj.Source.GetHashCode() : 0);
                    hashCode = (hashCode*397) ^ (obj.Role != null ? obj.Role.GetHashCode() : 0);
                    return hashCode;
                }
            }
        }

        /// <summary>
        /// object.Equals gives true for two nulls and false for one null; otherwise it calls the
        /// overridden Equals(object).
        /// </summary>
        public static bool operator ==(ErrorInfo left, ErrorInfo right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ErrorInfo left, ErrorInfo right)
        {
            return !Equals(left, right);
        }

        public static IEqualityComparer<ErrorInfo> ErrorInfoComparer
        {
            get { return ErrorInfoComparerInstance; }
        }

        public ErrorType ErrorType
        {
            get { return _errorType; }
            // Notifies only on an actual change. The constructor assigns through this setter.
            private set
            {
                if (value == _errorType)
                {
                    return;
                }
                _errorType = value;
                NotifyOfPropertyChange(() => ErrorType);
            }
        }

        public Action<ErrorInfo> ActionAfterLocating { get; set; }

        public string Description
        {
            get { return _description; }
            // The constructor writes _description directly, so no notification is raised at
            // construction.
            private set
            {
                if (value == _description)
                {
                    return;
                }
                _description = value;
                NotifyOfPropertyChange(() => Description);
            }
        }

        public ILocationDescriptor LocationSource
        {
            // Created on first read when the constructor left no combined descriptor; it wraps
            // _location even when that is null.
            get { return _locationSource ?? (_locationSource = new StaticLocationSource(_location)); }
        }

        /// <summary>
        /// Location descriptor holding a string set once at construction.
        /// </summary>
        public class StaticLocationSource : ILocationDescriptor, INotifyPropertyChanged
        {
            public StaticLocationSource(string location)
            {
                Location = location;
            }

            #region INotifyPropertyChanged members

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion

            public string Location { get; private set; }
        }

        public bool DismissOnLocated { get; set; }
        public object Target
        {
            get { return _target; }
        }

        public bool Mute { get; set; }
        public string Role { get; set; }

        /// <summary>
        /// Error on a named property of owner; the private constructor reads the target from that
        /// property.
        /// </summary>
        public ErrorInfo(ErrorType errorType, string property, object owner, string description, object source, string name)
            : this(null, errorType, null, property, owner, null, description, null, source, name)
        {
        }

        /// <summary>
        /// Error on a given object; no owner or property is recorded.
        /// </summary>
        public ErrorInfo(ErrorType errorType, object target, string description, object source, string name)
            : this(null, errorType, target, null, null, null, description, null, source, name)
        {
        }

        /// <summary>
        /// An explicit target wins. Otherwise, with both owner and property name, the property
        /// value is fetched through Csla's MethodCaller: owner someItem with property "Width" makes
        /// _target the value of someItem.Width.
        /// </summary>
        private ErrorInfo(string role,ErrorType errorType, object target, string targetProperty, object targetOwner, Action locateAction,
                          string description, string location, object source = null, string name = null)
        {
            Role = role;
            ErrorType = errorType;
            Source = source;
            Name = name;
            if (target != null)
            {
                _target = target;
            }
            else if (_target == null && targetOwner != null && targetProperty != null)
            {
                _target = MethodCaller.CallPropertyGetter(targetOwner, targetProperty);
            }
            _targetProperty = targetProperty;
            _targetOwner = targetOwner;
            _locateAction = locateAction;
            _location = location;
            _description = description;


            // A combined descriptor is built only without a fixed location and with something to
            // locate; otherwise LocationSource falls back lazily.
            if (_location == null)
            {
                if (target != null || (targetOwner != null && targetProperty != null))
                {
                    _locationSource = LocationService.GetCombinedLocationDescriptor(_target, _targetProperty, _targetOwner);
                }
            }
        }

        /// <summary>
        /// The descriptor itself becomes the target, so equality and Locate both use it.
        /// </summary>
        public ErrorInfo(ErrorType errorType, ILocationDescriptor location, string description)
            : this(null, errorType, location, null, null, null, description, null)
        {
        }

        public ErrorInfo(string role, ErrorType errorType, ILocationDescriptor location, string description)
            : this(role, errorType, location, null, null, null, description, null)
        {
        }

        /// <summary>
        /// A custom action is queued at Background priority on the application dispatcher and the
        /// method returns at once, skipping ActionAfterLocating. With no target, owner or property
        /// it does nothing. Otherwise LocationService navigates, and ActionAfterLocating runs only
        /// when showSettings is true.
        /// </summary>
        public void Locate(bool showSettings)
        {
            if (_locateAction != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(_locateAction, DispatcherPriority.Background);
                return;
            }
            if (_target == null && _targetOwner == null && string.IsNullOrWhiteSpace(_targetProperty))
            {
                return;
            }
            LocationService.Locate(_target, _targetOwner, _targetProperty , showSettings);

            if (showSettings && ActionAfterLocating != null)
            {
                ActionAfterLocating(this);
            }
        }
    }
}

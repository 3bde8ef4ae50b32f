using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using Torvoto.Annotations;

namespace App.GraphLibrary.UsedGraphs
{
    /// <summary>
    /// Identifies one distinct use of a library graphic: its id, its size, its vector flag and its
    /// colour states. Two uses with the same text key share a build id.
    /// </summary>
    [Serializable]
    internal class UsedGraphKey : IEquatable<UsedGraphKey>
    {
        private readonly string _key;
        private readonly Guid _libraryId;
        private readonly Size _size;
        private readonly IEnumerable<GraphStateModel> _extendedColors;

        private readonly bool _isVector;

        public UsedGraphKey(Guid graphLibId, Size dynSize, [CanBeNull] IEnumerable<GraphStateModel> extendedColors,
            bool isVector = false)
        {
            FenviDor.Hmi.IdentifierConstraint.GraphLibrary.CheckIdArgument(graphLibId, nameof(graphLibId));
            this._libraryId = graphLibId;
            _size = dynSize;
            _extendedColors = extendedColors;
            _isVector = isVector;

            if (this.ExtendedColors == null)
            {
                // Width and height are separated. Size and numbers are formatted with the
                // current culture, so the key text depends on that culture.
                this._key = graphLibId + dynSize.Width.ToString() + "|" + dynSize.Height + isVector;
            }
            else
            {
                // The state count is appended only when states are given, so a null state list and
                // an empty one produce different keys. The empty list adds "0".
                this._key = graphLibId + dynSize.Width.ToString() + "|" + dynSize.Height + isVector + ExtendedColors.Count().ToString();

                // Tous les extended colors d'un graphique doivent être ajoutés ===========
                foreach (var tColor in ExtendedColors)
                {
                    // The states are appended in enumeration order. The same states in a different
                    // order therefore produce a different key and a separate build id.
                    var bidule = tColor.BorderColor + tColor.CanChangeBorder.ToString() + tColor.CanChangeFill.ToString() +
                        tColor.Index.ToString() + tColor.ShadowColor + tColor.ShadowOffsetX + tColor.ShadowOffsetY +
                        tColor.UseShadowEffects.ToString();

                    // Fill properties are appended only when a fill exists. A state without a fill
                    // contributes just its border, shadow and index text.
                    if (tColor.Fill != null)
                    {
                        bidule += tColor.Fill.BackgroundFillColor + tColor.Fill.FillCanChanged +
                                  tColor.Fill.FillType + tColor.Fill.ForegroundFillColor +
                                  tColor.Fill.GradientOrientation + tColor.Fill.UseFill + tColor.Fill.GradientType +
                                  tColor.Fill.TextureUri;
                    }
                    
                    this._key = this.Key() + bidule;
                }
            }
        }

        public string Key()
        {
            return _key;
        }

        /// <summary>
        /// Guid permettant d'identifier un graphique
        /// </summary>
        /// <value>
        /// The graph lib identifier.
        /// </value>
        public Guid LibraryId()
        {
            return _libraryId;
        }

        /// <summary>
        /// Taille en abscisse et ordonnée
        /// </summary>
        /// <value>
        /// The dyn size.
        /// </value>
        public Size Size()
        {
            return _size;
        }

        [CanBeNull]
        public IEnumerable<GraphStateModel> ExtendedColors
        {
            get
            {
                return _extendedColors;
            }
        }

        /// <summary>
        /// Est-ce Un graphique vectoriel 
        /// </summary>
        /// <value>
        /// <c>true</c> if the graph is a vector graphic.
        /// </value>
        public bool IsVector()
        {
            return _isVector;
        }

        #region Overrides of Object

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="T:System.Object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(UsedGraphKey other)
        {
            var canEq = false;

            if (other != null)
            {
                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                // Keys are compared first. Since the key already encodes the id, size, vector flag
                // and states, unequal keys end the comparison here.
                canEq = this.Key() == other.Key();
                if (!canEq)
                {
                    return false;
                }

                // Both sides having null states counts as equal once the keys match.
                if (this.ExtendedColors == null && other.ExtendedColors == null)
                {
                    canEq = true;
                }
                else if (this.ExtendedColors != null && other.ExtendedColors != null && this.ExtendedColors.Count() == other.ExtendedColors.Count())
                {
                    canEq = true;
                    var index = 0;
                    foreach (var thisState in this.ExtendedColors)
                    {
                        var otherState = other.ExtendedColors.ElementAt(index++);
                        if (!thisState.Equals(otherState))
                        {
                            canEq = false;
                        }

                        if (!canEq)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    canEq = false;
                }
            }

            return canEq;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="T:System.Object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (other == null)
            {
                return false;
            }
            // Only objects of the exact same runtime type are compared, not subclasses.
            if (other.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((UsedGraphKey) other);
        }
        
        /// <summary>
        /// Only the id, size and vector flag are hashed. Equal keys always share these values, so
        /// equal instances produce the same hash, while different colour states may collide.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = this.LibraryId().GetHashCode();
                hashCode = (hashCode * 397) ^ this.Size().GetHashCode();
                hashCode = (hashCode * 397) ^ IsVector().GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(UsedGraphKey left, UsedGraphKey right)
        {
            // Uses the static object.Equals, so two nulls compare equal and a single null compares
            // unequal without throwing.
            return Equals(left, right);
        }
        
        public static bool operator !=(UsedGraphKey left, UsedGraphKey right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}

/*
 * CSLA child object holding a start and an end angle. It is created with defaults through the data
 * portal, or loaded from a GraphicsAngleDto, and Save copies both values back into a DTO.
 */
using System;
using FenviDor.Model;
using Csla;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
    /// <summary>GraphicsAngle</summary>
    [Serializable]
    public class GraphicsAngle : XmlModelBase<GraphicsAngle>
    {
        #region StartAngle

        /// <summary>StartAngle。</summary>
        public static readonly PropertyInfo<double> StartAngleProperty = RegisterProperty<double>(c => c.StartAngle);

        /// <summary> StartAngle。</summary>
        public double StartAngle
        {
            get { return GetProperty(StartAngleProperty); }
            set { SetProperty(StartAngleProperty, value); }
        }

        #endregion StartAngle

        #region EndAngle

        /// <summary>EndAngle。</summary>
        public static readonly PropertyInfo<double> EndAngleProperty = RegisterProperty<double>(c => c.EndAngle);

        /// <summary> EndAngle。</summary>
        public double EndAngle
        {
            get { return GetProperty(EndAngleProperty); }
            set { SetProperty(EndAngleProperty, value); }
        }

        #endregion EndAngle

        #region DTO 交互

        /// <summary>
        /// Private, so instances come only from the two data-portal factory methods.
        /// </summary>
        private GraphicsAngle() { }

        public static GraphicsAngle CreateAsChild()
        {
            return DataPortal.CreateChild<GraphicsAngle>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // StartAngle keeps its default, so a new angle spans 0 to 180; these values are
                // set before base.Child_Create runs.
                EndAngle = 180;
            }

            base.Child_Create();
        }

        public static GraphicsAngle FetchAsChild(GraphicsAngleDto graphicsAngleDto)
        {
            return DataPortal.FetchChild<GraphicsAngle>(graphicsAngleDto);
        }

        /// <summary>
        /// The data portal calls this from FetchAsChild with the same DTO. Checks are bypassed so
        /// the loaded values run no rules or change handling, and a null DTO throws before any
        /// field changes.
        /// </summary>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(GraphicsAngleDto graphicsAngleDto)
        {
            if (graphicsAngleDto == null) { throw new ArgumentNullException("graphicsAngleDto"); }

            using (BypassPropertyChecks)
            {
                StartAngle = graphicsAngleDto.StartAngle;
                EndAngle = graphicsAngleDto.EndAngle;
            }
        }

        /// <summary>
        /// Copies both angles into a DTO supplied by the caller; nothing is created or validated
        /// here.
        /// </summary>
        public void Save(GraphicsAngleDto graphicsAngleDto)
        {
            if (graphicsAngleDto == null) { throw new ArgumentNullException("graphicsAngleDto"); }
            graphicsAngleDto.StartAngle = StartAngle;
            graphicsAngleDto.EndAngle = EndAngle;
        }

        #endregion DTO 交互
    }
}

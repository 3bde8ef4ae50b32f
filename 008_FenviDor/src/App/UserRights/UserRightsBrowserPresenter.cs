/*
 * Adapts a user rights browser model to the layout build by yielding a single pair: a fixed
 * numeric key and the list structure the mapper builds from the model, build context and offset.
 */
using System;
using System.Windows;
using BuildContexts;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using LayoutBuild;
using UserRightsBrowserAdapters;

namespace App.UserRights
{
    internal class UserRightsBrowserPresenter : ILayoutBuildItems
    {
        private readonly UserRightsBrowserModel _model;

        public UserRightsBrowserPresenter(
            [Torvoto.Annotations.NotNullAttribute] UserRightsBrowserModel model)
        {
            // Checked at construction because the iterator below does not touch the model until it
            // is enumerated, which would delay the error.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public System.Collections.Generic.IEnumerable<System.Tuple<uint, StructBase>>
        CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            yield return new System.Tuple<uint, StructBase>(1540u, UserRightsBrowserMapper.BuildUserRightsList(_model, buildContext, offset));
        }
    }
}

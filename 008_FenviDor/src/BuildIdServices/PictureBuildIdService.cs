/*
 * Queues callbacks per picture until that picture's build id is reported, then hands the id to
 * each queued callback. Registration and reporting both call CheckIsFrozen before touching the
 * dictionary.
 */
using Torvoto.Services;
using FenviDor.Build.Services;
using Microsoft.Threading.Tasks;
using SboPhK5k0r4e0SGhhZS;
using imBUND5Ga9JNJd8dD3p;
using System;
using System.Collections.Generic;

namespace BuildIdServices {
    class PictureBuildIdService : FreezableService, BuildIdReceiver {
        /// <summary>
        /// Keyed by PictureInfo equality; each list keeps callbacks in registration order,
        /// duplicates included.
        /// </summary>
        readonly Dictionary<PictureInfo, IList<Action<uint>>> callbacksByPicture;
        public void SetBuildIdWhenReady(PictureInfo pictureInfo, Action<uint> callback) {
            if (pictureInfo == null) {
                throw new ArgumentNullException("pictureInfo");
            }
            if (callback == null) {
                throw new ArgumentNullException("callback");
            }
            CheckIsFrozen();
            // The first registration for a picture creates its list; later ones append to it.
            if (!callbacksByPicture.ContainsKey(pictureInfo)) {
                callbacksByPicture.Add(pictureInfo, new List<Action<uint>>());
            }
            callbacksByPicture[pictureInfo].Add(callback);
        }
        public void ReportBuildId(PictureInfo pictureInfo, uint buildId) {
            if (pictureInfo == null) {
                throw new ArgumentNullException("pictureInfo");
            }
            CheckIsFrozen();
            // An unregistered picture throws KeyNotFoundException here, and callbacks are not
            // removed, so reporting twice invokes them again.
            foreach (var callback in callbacksByPicture[pictureInfo]) {
                callback.Invoke(buildId);
            }
        }
    }
}

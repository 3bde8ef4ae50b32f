/*
 * Keeps an ordered list of picture infos and hands out one-based build ids by list position.
 * GetBuildId looks a picture up with IndexOf, so list equality decides duplicates, and appends
 * unseen pictures. This keeps an id stable once given. SetPictureInfos replaces the whole list but
 * ignores null, and GetPictureInfos returns the live list itself.
 */
namespace PictureInfoStore
{
    using System;
    using System.Collections.Generic;
    using FenviDor.Build.Services;
    using GraphicImages;
    using PictureInfos;

    internal class PictureInfoCollection : FreezableService, IPictureInfoService
    {
        private readonly List<PictureInfo> pictureInfos = new List<PictureInfo>();

        public void SetPictureInfos(List<PictureInfo> infos)
        {
            if (infos != null)
            {
                this.pictureInfos.Clear();
                this.pictureInfos.AddRange(infos);
            }
        }

        public uint GetBuildId(PictureInfo pictureInfo)
        {
            if (pictureInfo == null)
            {
                throw new ArgumentNullException("pictureInfo");
            }
            this.CheckIsFrozen();
            int index = this.pictureInfos.IndexOf(pictureInfo);
            if (index < 0)
            {
                // The new picture is appended at index Count, so its id is Count + 1. For example,
                // with three stored infos a new picture gets id 4, while one already at index 0
                // gets id 1.
                int id = this.pictureInfos.Count + 1;
                this.pictureInfos.Add(pictureInfo);
                return Convert.ToUInt32(id);
            }
            return Convert.ToUInt32(index + 1);
        }

        public List<PictureInfo> GetPictureInfos()
        {
            return this.pictureInfos;
        }
    }
}

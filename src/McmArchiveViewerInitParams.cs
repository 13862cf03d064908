/*
 * Archive-viewer init parameters that, when a channel id is set, search a tree of object
 * descriptions for that channel and store the constructed channel in ChDef.
 */
using System.Collections.Generic;
using Gardalor.Config;
using FishEye;

namespace GarvaNor
{
    internal class McmArchiveViewerInitParams : Gardalor.GUI.PluginArchiveViewerInitParam
    {
        private readonly Gardalor.ISecObjectDescription _rootSecObjectDescription;
        public McmArchiveViewerInitParams(Gardalor.ISecObjectDescription rootSecObjectDescription)
        {
            _rootSecObjectDescription = rootSecObjectDescription;
        }

        public override void SetChannelId(System.Guid channelId)
        {
            base.SetChannelId(channelId);
            // The base call runs first, then ChDef is filled from the description tree given to
            // the constructor; if no description matches, ChDef is not touched here.
            this.RecursiveFindSecChannel(_rootSecObjectDescription, channelId);
        }

        private void RecursiveFindSecChannel(Gardalor.ISecObjectDescription rootSecObjectDescription, System.Guid channelId)
        {
            foreach (var channelDescription in rootSecObjectDescription.Channels)
            {
                if (channelDescription.Id == channelId)
                {
                    this.ChDef = channelDescription.ConstructSecChannel();
                    return;
                } 
            }

            // A node's direct channels are checked before its children. The return above only
            // leaves the current level, so the search goes on through sibling subtrees, and a
            // later match would replace ChDef.
            foreach (var secObjectDescription in rootSecObjectDescription.ChildObject)
            {
                RecursiveFindSecChannel(secObjectDescription, channelId);
            }
        }

        /// <summary>
        /// These overrides return fixed answers: no device archive, an empty device type id and
        /// user name, the archive enabled, and no exporter.
        /// </summary>
        public override bool CanUseDeviceArchive
        {
            get { return false; }
        }
        public override List<double> PlaybackSpeedsList
        {
            get { return Localization.PlaybackSpeedProvider.GetPlaybackSpeeds(); }
        }
        public override System.Guid DevTypeId
        {
            get { return System.Guid.Empty; }
        }
        public override string UserName
        {
            get { return string.Empty; }

        }
        public override bool IsArchiveDisabled
        {
            get{ return false;}
        }
        public override Gardalor.GUI.IArchiveExportable ArchiveExportable
        {
            get { return null; }
        }
    }
}

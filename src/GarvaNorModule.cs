/*
 * Wires this GUI module into the host by registering eight submodules and then binding service
 * interfaces to concrete implementations. The submodules include the Alarus GUI module and a
 * common-config module closed over VirtualCommonConfigReader. Several services bind to dummy or
 * stub classes: cell configs, the archive episodes GUI, real-time channels and archive events.
 * Archive frames, watermarks, file storage and time zone settings bind to Mcm-prefixed
 * implementations.
 */
using Alarus;
using Alarus.Archiving;
using Alarus.Config;
using Alarus.Fonts;
using Alarus.GUI;
using Alarus.GUI.ArchiveEpisodes;
using Alarus.GUI.Common.ClientConfig;
using Alarus.GUI.ReusableControls;
using Alarus.GUI.Security.DigitalSignature;
using Alarus.RealTimeFrameProviding;
using Alarus.Transport.Connector;
using GUISDK;
using GUISDK.Cells;
using GUISDK.GuiEngine;
using GUISDK.Sounds;
using GarvaNor.Settings;
using GarvaNor.Stubs;
using GarvaNor.VideoFrames.Export;
using WindowPresenter = GUISDK.GuiEngine.WindowPresenter;

namespace GarvaNor
{
    /// <summary>
    /// Overrides both registration hooks of IGuiModule; neither method reads the environment
    /// argument.
    /// </summary>
    class GarvaNorModule : IGuiModule 
    {
        #region Implementation of IGuiModule

        public override void RegisterSubModules(IGuiModuleRegistrator moduleRegistrator, IEnvironment environment)
        {
            moduleRegistrator.RegisterSubmodule<ArchiveExportModule.ArchiveExportModule>();
            moduleRegistrator.RegisterSubmodule<ExportCloudModule.ExportCloudModule>();
            moduleRegistrator.RegisterSubmodule<ExportLocalModule.ExportLocalModule>();
            moduleRegistrator.RegisterSubmodule<AudioModule.AudioModule>();
            moduleRegistrator.RegisterSubmodule<Alarus.GUI.GuiModule>();
            moduleRegistrator.RegisterSubmodule<CameraActionsHandlerModule.CameraActionsHandlerModule>();
            moduleRegistrator.RegisterSubmodule<VmdComponentModule.VmdComponentModule>();
            // The generic argument makes VirtualCommonConfigReader the config reader type for this
            // submodule.
            moduleRegistrator.RegisterSubmodule<CommonConfigModule<VirtualCommonConfigReader>>();
        }

        public override void RegisterServices(IGuiModuleServiceRegistrator serviceRegistrator, IEnvironment environment)
        {
            serviceRegistrator.Register<IClientConfigsProvider, VirtualClientConfigProvider>();
            serviceRegistrator.Register<IDigitalSignatureService, DigitalSignatureService>();
            serviceRegistrator.Register<IArchiveFramesReceiver, McmArchiveFramesReceiver>();
            // McmArchiveWatermarkProvider takes an IMcmFilesStorage in its constructor, so it
            // relies on the McmFilesStorage binding on the next line.
            serviceRegistrator.Register<IArchiveWatermarkProvider, McmArchiveWatermarkProvider>();                        
            serviceRegistrator.Register<IMcmFilesStorage, McmFilesStorage>();
            serviceRegistrator.Register<IChannelsConfigReader, ChannelsConfigReader>();            

            serviceRegistrator.Register<IUserInteractiveService, UserInteractiveService>();
            serviceRegistrator.Register<ISystemInfoProvider, SystemInfoProvider>();
            serviceRegistrator.Register<IUserTimeZoneSettingsProvider, McmTimeZoneSettingsProvider>();
            // WindowPresenter here is the GUISDK.GuiEngine type, selected by the using alias at
            // the top of the file.
            serviceRegistrator.Register<IWindowPresenter, WindowPresenter>();
            serviceRegistrator.Register<IChannelsConfigReader, ChannelsConfigReader>();
            serviceRegistrator.Register<IMultiServerConfigReader, MultiServerConfigReader>();
            // DummyCellConfigsProvider stands in for cell configuration in this module.
            serviceRegistrator.Register<ICellConfigsProvider, DummyCellConfigsProvider>();

            serviceRegistrator.Register<IArchiveExportService, ArchiveExportService>();
            serviceRegistrator.Register<IArchiveEpisodesGuiService, DummyArchiveEpisodesGuiService>();
            
            serviceRegistrator.Register<IArchiveViewerVmFactory, ArchiveViewerVmFactory>();

            // Real-time channel control and archive event reading are bound to stub
            // implementations from GarvaNor.Stubs.
            serviceRegistrator.Register<IRtChannelsController, StubRtChannelsController>();
            serviceRegistrator.Register<IArchiveEventsReader, StubArchiveEventsReader>();
            serviceRegistrator.Register<IPluginHost, PluginHost>();
        }

        #endregion
    }
}

// Stand-in for the host's IFC export and external services (Autodesk.Revit.DB IFC options,
// Autodesk.Revit.DB.IFC, Autodesk.Revit.DB.ExternalService): an export runs the active server of
// the IFC exporter service; only the members the plug-in calls.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.IFC;

namespace Autodesk.Revit.DB
{
    public enum IFCVersion { Default, IFC2x2, IFC2x3, IFC2x3CV2, IFC4 }

    public class IFCExportOptions
    {
        public IFCVersion FileVersion { get; set; }
    }
}

namespace Autodesk.Revit.DB.IFC
{
    public class ExporterIFC
    {
        internal ExporterIFC() { }
    }

    public interface IExporterIFC : IExternalServer
    {
        void ExportIFC(Document document, ExporterIFC exporterIFC, View filterView);
    }

    public class ExportIFCCategoryKey
    {
        public ExportIFCCategoryKey(string categoryName, string subCategoryName)
        {
            CategoryName = categoryName;
            SubCategoryName = subCategoryName;
        }

        public string CategoryName { get; }
        public string SubCategoryName { get; }
    }

    public class ExportIFCCategoryInfo
    {
        public ExportIFCCategoryInfo(string ifcEntityName)
        {
            IFCEntityName = ifcEntityName;
        }

        public string IFCEntityName { get; }
    }

    /// <summary>A named category-to-IFC-class table kept in the document; a new one starts empty.</summary>
    public class IFCCategoryTemplate
    {
        private readonly string _name;

        private IFCCategoryTemplate(string name)
        {
            _name = name;
        }

        public static IFCCategoryTemplate Create(Document document, string name)
        {
            if (!document.IfcTemplates.ContainsKey(name))
                document.IfcTemplates[name] = new Dictionary<ExportIFCCategoryKey, ExportIFCCategoryInfo>();
            return new IFCCategoryTemplate(name);
        }

        public IDictionary<ExportIFCCategoryKey, ExportIFCCategoryInfo> GetCategoryMappingTable(Document document) =>
            document.IfcTemplates[_name];
    }
}

namespace Autodesk.Revit.DB.ExternalService
{
    public class ExternalServiceId
    {
        internal ExternalServiceId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
    }

    public static class ExternalServices
    {
        public static class BuiltInExternalServices
        {
            public static ExternalServiceId IFCExporterService { get; } = new ExternalServiceId(new Guid("b1f1c3a3-43d1-4c0e-9d8e-5c4a1c7f1e01"));
        }
    }

    public interface IExternalServer
    {
        Guid GetServerId();
        ExternalServiceId GetServiceId();
        string GetName();
        string GetVendorId();
        string GetDescription();
    }

    public interface IExternalService { }

    public class SingleServerService : IExternalService
    {
        private readonly Dictionary<Guid, IExternalServer> _servers = new Dictionary<Guid, IExternalServer>();
        private Guid _active;

        internal SingleServerService() { }

        public void AddServer(IExternalServer server) => _servers.Add(server.GetServerId(), server);
        public void RemoveServer(Guid serverId) => _servers.Remove(serverId);
        public Guid GetActiveServerId() => _active;

        public void SetActiveServer(Guid serverId)
        {
            if (serverId != Guid.Empty && !_servers.ContainsKey(serverId))
                throw new ArgumentException("The server is not registered with the service.");
            _active = serverId;
        }

        internal IExternalServer GetServer(Guid serverId) => _servers.TryGetValue(serverId, out var server) ? server : null;
    }

    public static class ExternalServiceRegistry
    {
        private static readonly Dictionary<ExternalServiceId, IExternalService> Services = new Dictionary<ExternalServiceId, IExternalService>
        {
            [ExternalServices.BuiltInExternalServices.IFCExporterService] = new SingleServerService(),
        };

        public static IExternalService GetService(ExternalServiceId serviceId) =>
            Services.TryGetValue(serviceId, out var service) ? service : null;
    }
}

// Stand-in for the native mechatronics core (C++ in the original, not to be had here). It keeps the
// applications, designs, devices, terminal levels, versions and streams in memory, the shared
// snapshot in the local store folder (an XML file), and answers each call from that data. Each
// native pointer is a small block of its own that maps to the record it stands for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ElecDezn;

public static unsafe partial class NativeMethods
{
    /// <summary>The version of the native core; a snapshot of another version is not synced.</summary>
    public static ulong CurrentVersion = 3;

    private static readonly Dictionary<IntPtr, object> s_objects = new Dictionary<IntPtr, object>();
    private static readonly Dictionary<object, IntPtr> s_pointers = new Dictionary<object, IntPtr>();

    public class Attribute { public string Name; public string Value; }
    public class Pin { public string Name; public uint Position; public string Address; }
    public class Level { public string Number; public string Label; public string InternalPin; public string ExternalPin; }
    public class Connection { public ulong Id; public ulong FromId; public string FromPin; public ulong ToId; public string ToPin; }

    public class Device
    {
        public ulong Id;
        public ulong PeerId;
        public bool IsTerminal;
        public List<Attribute> Attributes = new List<Attribute>();
        public List<Pin> Pins = new List<Pin>();
        public List<Level> Levels = new List<Level>();
        [XmlIgnore] public Design Owner;

        public string Get(string name) => Attributes.FirstOrDefault(a => a.Name == name)?.Value;

        /// <summary>The device's data without its ids, to compare it with its peer's.</summary>
        public string Describe() => string.Join("|", Attributes.Where(a => a.Name != "ID").OrderBy(a => a.Name, StringComparer.Ordinal).Select(a => a.Name + "=" + a.Value))
            + "#" + string.Join("|", Pins.Select(p => p.Name + "@" + p.Position + ":" + p.Address))
            + "#" + string.Join("|", Levels.Select(Describe));

        public static string Describe(Level l) => l.Number + "/" + l.Label + "/" + l.InternalPin + "/" + l.ExternalPin;
    }

    public class Design
    {
        public List<Device> Devices = new List<Device>();
        public List<Device> Peers = new List<Device>();
        public List<Connection> Connections = new List<Connection>();
        public long LastSynchronizedTime;
    }

    public class Application
    {
        public string LocalStorePath;
        public string ProjectGuid;
        public string ProjectName;
        public string ProjectPath;
        public int ProjectMode;
        public int BufferStatus;
        public Design Design;
        public ulong MismatchedVersion;
    }

    public class Snapshot
    {
        public ulong Version;
        public List<Device> Devices = new List<Device>();
    }

    private static T* Ptr<T>(object o) where T : unmanaged
    {
        if (o == null)
        {
            return null;
        }
        lock (s_objects)
        {
            if (!s_pointers.TryGetValue(o, out IntPtr p))
            {
                p = Marshal.AllocHGlobal(1);
                s_objects[p] = o;
                s_pointers[o] = p;
            }
            return (T*)p;
        }
    }

    private static T Get<T>(void* p) where T : class
    {
        lock (s_objects)
        {
            return p != null && s_objects.TryGetValue((IntPtr)p, out object o) ? o as T : null;
        }
    }

    private static void Free(void* p)
    {
        lock (s_objects)
        {
            if (p != null && s_objects.TryGetValue((IntPtr)p, out object o))
            {
                s_objects.Remove((IntPtr)p);
                s_pointers.Remove(o);
                Marshal.FreeHGlobal((IntPtr)p);
            }
        }
    }

    private static string Serialize<T>(T value)
    {
        var writer = new StringWriter();
        new XmlSerializer(typeof(T)).Serialize(writer, value);
        return writer.ToString();
    }

    private static T Deserialize<T>(string xml) => (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));

    private static void Adopt(Design design)
    {
        design?.Devices.ForEach(d => d.Owner = design);
    }

    // ---------------- applications and streams ----------------

    public static MechatronicsApplication* CreateApplication() => Ptr<MechatronicsApplication>(new Application());

    public static void ApplicationSetLocalStorePath(MechatronicsApplication* pApp, string path) => Get<Application>(pApp).LocalStorePath = path;

    public static void ApplicationSetProjectGuid(MechatronicsApplication* pApp, string guid) => Get<Application>(pApp).ProjectGuid = guid;

    public static void ApplicationSetProjectMode(MechatronicsApplication* pApp, int mode) => Get<Application>(pApp).ProjectMode = mode;

    public static int ApplicationGetProjectMode(MechatronicsApplication* pApp) => Get<Application>(pApp).ProjectMode;

    public static void ApplicationSetBufferStatus(MechatronicsApplication* pApp, int status) => Get<Application>(pApp).BufferStatus = status;

    public static string ApplicationGetProjectName(MechatronicsApplication* pApp) => Get<Application>(pApp).ProjectName;

    public static string ApplicationGetProjectPath(MechatronicsApplication* pApp) => Get<Application>(pApp).ProjectPath;

    public static ElectricalDesign* ApplicationGetDesign(MechatronicsApplication* pApp) => Ptr<ElectricalDesign>(Get<Application>(pApp).Design);

    public static bool ApplicationOpenProject(MechatronicsApplication* pApp, string name, string path)
    {
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(path))
        {
            return false;
        }
        Application app = Get<Application>(pApp);
        app.ProjectName = name;
        app.ProjectPath = path;
        app.Design = new Design();
        return true;
    }

    public static std.tc* ApplicationCopyToStream(MechatronicsApplication* pApp) => Ptr<std.tc>(Tuple.Create(Serialize(Get<Application>(pApp))));

    /// <summary>Takes the project and its design from the stream.</summary>
    public static bool ApplicationCopyFromStream(MechatronicsApplication* pApp, std.tc* pStream)
    {
        Tuple<string> stream = Get<Tuple<string>>(pStream);
        if (stream == null)
        {
            return false;
        }
        Application from = Deserialize<Application>(stream.Item1), app = Get<Application>(pApp);
        app.ProjectName = from.ProjectName;
        app.ProjectPath = from.ProjectPath;
        app.Design = from.Design;
        Adopt(app.Design);
        return true;
    }

    public static void DestroyStream(std.tc* pStream) => Free(pStream);

    /// <summary>
    /// 0: linked and stored; 1: no design or local store; 2: the stored snapshot has another version.
    /// The stored snapshot becomes the peers (a first sync takes the design itself); each device is
    /// linked to the peer of the same tag (or id), and the design is stored as the new snapshot.
    /// </summary>
    public static int ApplicationSyncSnapshot(MechatronicsApplication* pApp)
    {
        Application app = Get<Application>(pApp);
        if (app.Design == null || string.IsNullOrEmpty(app.LocalStorePath))
        {
            return 1;
        }
        string file = Path.Combine(app.LocalStorePath, (app.ProjectGuid ?? app.ProjectName) + ".snapshot.xml");
        Snapshot current = new Snapshot { Version = CurrentVersion, Devices = app.Design.Devices };
        Snapshot shared = Deserialize<Snapshot>(File.Exists(file) ? File.ReadAllText(file) : Serialize(current));
        if (shared.Version != CurrentVersion)
        {
            app.MismatchedVersion = shared.Version;
            return 2;
        }
        app.MismatchedVersion = 0;
        Func<Device, string> key = d => d.Get("TAG") ?? d.Id.ToString();
        foreach (Device device in app.Design.Devices)
        {
            device.PeerId = shared.Devices.FirstOrDefault(p => key(p) == key(device))?.Id ?? 0;
        }
        app.Design.Peers = shared.Devices;
        Directory.CreateDirectory(app.LocalStorePath);
        File.WriteAllText(file, Serialize(current));
        app.Design.LastSynchronizedTime = DateTime.Now.ToBinary();
        return 0;
    }

    public static EMXVersion* ApplicationGetMismatchedVersion(MechatronicsApplication* pApp)
    {
        ulong version = Get<Application>(pApp).MismatchedVersion;
        return version == 0 ? null : NewVersion(version);
    }

    // ---------------- versions and memory ----------------

    private static EMXVersion* NewVersion(ulong version)
    {
        EMXVersion* p = (EMXVersion*)Marshal.AllocHGlobal(sizeof(EMXVersion));
        p->Version = version;
        return p;
    }

    public static EMXVersion* CreateVersion() => NewVersion(CurrentVersion);

    public static uint GetCurrentVersion(EMXVersion* pVersion) => (uint)pVersion->Version;

    public static void DestroyVersion(EMXVersion* pVersion) => pVersion->Version = 0;

    public static void delete(void* p, ulong size) => Marshal.FreeHGlobal((IntPtr)p);

    public static void FreeNativeString(void* p) => Marshal.FreeHGlobal((IntPtr)p);

    // ---------------- designs ----------------

    public static void DesignClear(ElectricalDesign* pDesign)
    {
        Design design = Get<Design>(pDesign);
        design.Devices.Clear();
        design.Connections.Clear();
    }

    /// <summary>The device with that id, made when there is none; id 0 takes the next free id.</summary>
    public static ElecDevice* DesignAddDevice(ElectricalDesign* pDesign, ulong id, bool isTerminal)
    {
        Design design = Get<Design>(pDesign);
        Device device = id == 0 ? null : design.Devices.FirstOrDefault(d => d.Id == id);
        if (device == null)
        {
            device = new Device { Id = id != 0 ? id : design.Devices.Select(d => d.Id).DefaultIfEmpty(0ul).Max() + 1, IsTerminal = isTerminal, Owner = design };
            design.Devices.Add(device);
        }
        return Ptr<ElecDevice>(device);
    }

    public static ElecConnector* DesignAddConnection(ElectricalDesign* pDesign, ulong fromId, string fromPin, ulong toId, string toPin)
    {
        Design design = Get<Design>(pDesign);
        Connection connection = new Connection { Id = (ulong)design.Connections.Count + 1, FromId = fromId, FromPin = fromPin, ToId = toId, ToPin = toPin };
        design.Connections.Add(connection);
        return Ptr<ElecConnector>(connection);
    }

    /// <summary>By local id, or, when isNativeId is false, the device linked to that peer id.</summary>
    public static ElecDevice* DesignFindDevice(ElectricalDesign* pDesign, ulong rawId, bool isNativeId)
    {
        Design design = Get<Design>(pDesign);
        return rawId == 0 ? null : Ptr<ElecDevice>(design.Devices.FirstOrDefault(d => (isNativeId ? d.Id : d.PeerId) == rawId));
    }

    public static long DesignGetLastSynchronizedTime(ElectricalDesign* pDesign) => Get<Design>(pDesign).LastSynchronizedTime;

    public static void DesignSetLastSynchronizedTime(ElectricalDesign* pDesign, long time) => Get<Design>(pDesign).LastSynchronizedTime = time;

    public static ulong ConnectorGetId(ElecConnector* pWire) => Get<Connection>(pWire)?.Id ?? 0;

    // ---------------- devices and terminals ----------------

    public static ulong DeviceGetId(ElecDevice* pDevice) => Get<Device>(pDevice).Id;

    public static ulong DeviceGetPeerId(ElecDevice* pDevice) => Get<Device>(pDevice).PeerId;

    public static string DeviceGetAttribute(ElecDevice* pDevice, string name) => Get<Device>(pDevice).Get(name);

    public static void DeviceSetAttribute(ElecDevice* pDevice, string name, string value)
    {
        if (value != null)
        {
            Device device = Get<Device>(pDevice);
            device.Attributes.RemoveAll(a => a.Name == name);
            device.Attributes.Add(new Attribute { Name = name, Value = value });
        }
    }

    public static void DeviceAddPin(ElecDevice* pDevice, string name, uint position, string address)
    {
        Device device = Get<Device>(pDevice);
        if (!device.Pins.Any(p => p.Name == name))
        {
            device.Pins.Add(new Pin { Name = name, Position = position, Address = address });
        }
    }

    public static uint DeviceGetNumOfPins(ElecDevice* pDevice) => (uint)Get<Device>(pDevice).Pins.Count;

    public static uint DeviceGetPin(ElecDevice* pDevice, uint index, out string name, out string address)
    {
        Pin pin = Get<Device>(pDevice).Pins[(int)index];
        name = pin.Name;
        address = pin.Address;
        return pin.Position;
    }

    public static ElecDevice* DeviceGetPeer(ElecDevice* pDevice)
    {
        Device device = Get<Device>(pDevice);
        return device.PeerId == 0 || device.Owner == null ? null : Ptr<ElecDevice>(device.Owner.Peers.FirstOrDefault(p => p.Id == device.PeerId));
    }

    /// <summary>A terminal's levels stand for its terminal block; null for other devices.</summary>
    public static TerminalBlock* DeviceGetTerminalBlock(ElecDevice* pDevice)
    {
        Device device = Get<Device>(pDevice);
        return device.IsTerminal ? Ptr<TerminalBlock>(device.Levels) : null;
    }

    public static void TerminalAddLevel(TerminalBlock* pTermBlock, string number, string label, string internalPin, string externalPin)
    {
        List<Level> levels = Get<List<Level>>(pTermBlock);
        if (!levels.Any(l => l.Number == number))
        {
            levels.Add(new Level { Number = number, Label = label, InternalPin = internalPin, ExternalPin = externalPin });
        }
    }

    public static uint TerminalGetNumOfLevels(TerminalBlock* pTermBlock) => (uint)Get<List<Level>>(pTermBlock).Count;

    public static bool TerminalGetLevel(TerminalBlock* pTermBlock, uint index, out string number, out string label, out string internalPin, out string externalPin)
    {
        List<Level> levels = Get<List<Level>>(pTermBlock);
        Level level = index < levels.Count ? levels[(int)index] : null;
        number = level?.Number;
        label = level?.Label;
        internalPin = level?.InternalPin;
        externalPin = level?.ExternalPin;
        return level != null;
    }

    /// <summary>The 1-based level whose pins sit at the position (level i at position i - 1); 0 for none.</summary>
    public static uint TerminalGetLevelFromPinPosition(TerminalBlock* pTermBlock, uint pinPosition)
    {
        List<Level> levels = Get<List<Level>>(pTermBlock);
        return levels != null && pinPosition < levels.Count ? pinPosition + 1 : 0;
    }

    // ---------------- comparison with peers ----------------

    private static Device Local(ElectricalDesign* pDesign, ulong id) => Get<Design>(pDesign).Devices.FirstOrDefault(d => d.Id == id);

    private static Device Peer(ElectricalDesign* pDesign, ulong id) => Get<Design>(pDesign).Peers.FirstOrDefault(d => d.Id == id);

    private static T At<T>(List<T> list, uint index) where T : class => index < list.Count ? list[(int)index] : null;

    public static bool ComponentIsInSync(ElectricalDesign* pDesign, ulong localId, ulong peerId)
    {
        Device local = Local(pDesign, localId), peer = Peer(pDesign, peerId);
        return local != null && peer != null && local.Describe() == peer.Describe();
    }

    public static bool ComponentPinIsInSync(ElectricalDesign* pDesign, ulong localId, uint localIndex, ulong peerId, uint peerIndex)
    {
        Pin local = At(Local(pDesign, localId)?.Pins ?? new List<Pin>(), localIndex), peer = At(Peer(pDesign, peerId)?.Pins ?? new List<Pin>(), peerIndex);
        return local != null && peer != null && local.Name == peer.Name && local.Position == peer.Position && local.Address == peer.Address;
    }

    public static bool TerminalLevelIsInSync(ElectricalDesign* pDesign, ulong localId, uint localIndex, ulong peerId, uint peerIndex)
    {
        Level local = At(Local(pDesign, localId)?.Levels ?? new List<Level>(), localIndex), peer = At(Peer(pDesign, peerId)?.Levels ?? new List<Level>(), peerIndex);
        return local != null && peer != null && Device.Describe(local) == Device.Describe(peer);
    }

    /// <summary>Same pins, by name, on both sides.</summary>
    public static bool ComponentCompareWithPeer(ElecDevice* pLocal, ElecDevice* pPeer)
    {
        return Get<Device>(pLocal).Pins.Select(p => p.Name).SequenceEqual(Get<Device>(pPeer).Pins.Select(p => p.Name));
    }

    public static bool ComponentPinIsMatchingWithPeer(ElecDevice* pLocal, uint localIndex, ElecDevice* pPeer, uint peerIndex)
    {
        Pin local = At(Get<Device>(pLocal).Pins, localIndex), peer = At(Get<Device>(pPeer).Pins, peerIndex);
        return local != null && peer != null && local.Name == peer.Name;
    }

    public static bool TerminalLevelIsMatchingWithPeer(ElecDevice* pLocal, uint localIndex, ElecDevice* pPeer, uint peerIndex)
    {
        Level local = At(Get<Device>(pLocal).Levels, localIndex), peer = At(Get<Device>(pPeer).Levels, peerIndex);
        return local != null && peer != null && local.Number == peer.Number;
    }

    /// <summary>True for a connector whose polarization is "jack".</summary>
    public static bool ComponentIsPairedJackConnector(ElecDevice* pDevice)
    {
        return string.Equals(Get<Device>(pDevice).Get("POLARIZATION"), "jack", StringComparison.OrdinalIgnoreCase);
    }
}

// Stand-in for the boiler controller ("unit"), a device, behind the Plugin.BluetoothLE stand-in.
// A scan finds it; it offers the service and the notify/write characteristic that
// JsonBluetoothReaderMerged looks for, takes the "%{...}%" commands written to it and answers each
// with "jsonstart{...}jsonend" cut into notification packets no bigger than the MTU. It answers
// from the app's own bundled pages and builds the rest from the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.BluetoothLE;
using SelteTec.Data;
using SelteTec.Data.Readers;

namespace SelteTec.Host {
    public class StandInUnit {
        public static readonly Guid ServiceUuid = new Guid("49535343-fe7d-4ae5-8fa9-9fafd205e455");
        public static readonly Guid CharacteristicUuid = new Guid("49535343-1E4D-4BD9-BA61-23C647249616");

        public string Name { get; set; } = "RN4678-EDGE-4000";
        public string SerialNumber { get; set; } = "G-18-0412";
        public UnitAdapter Adapter { get; }
        internal UnitDevice Device { get; }

        /// <summary>Every command the unit took, in order.</summary>
        public List<JObject> Commands { get; } = new List<JObject>();
        public event Action<JObject> CommandReceived;

        /// <summary>The largest packet the unit sends: the MTU the app asked for.</summary>
        public int Mtu { get; internal set; } = 20;

        public StandInUnit() {
            Adapter = new UnitAdapter(this);
            Device = new UnitDevice(this);
        }

        /// <summary>The link drops, as when the unit is switched off or goes out of range.</summary>
        public void Disconnect() => Device.CancelConnection();

        /// <summary>The unit's answer to one command, or null where it gives none.</summary>
        public JObject Answer(JObject command) {
            string c = (string)command["c"];
            string pid = (string)command["pid"];
            switch (c) {
                case "get_unit_properties":
                    return new JObject {
                        ["c"] = c, ["rc"] = 0, ["n"] = "Boiler 1", ["sn"] = SerialNumber, ["i"] = 1, ["ma"] = true,
                        ["mod"] = "Benchmark 4000", ["mm"] = false, ["ts"] = "F", ["tcid"] = "i_temp_scale", ["idf"] = false
                    };
                case "get_page_data":
                    string did = (string)command["did"];
                    string key = servedPages[pid ?? ""] = did != null ? pid + "_" + did : pid;
                    if (!keptPages.TryGetValue(key, out var page)) keptPages[key] = page = BundledPage(key) ?? BundledPage(pid);
                    return Answering(command, page);
                case "get_event_history":
                    return Answering(command, BundledPage((string)command["ipel"] == "true" ? "po_2_list" : "us_12_list"));
                case "get_tr_graph_info":
                    return Answering(command, BundledPage((string)command["gt"] == "f" ? "tr_0_fast" : "tr_0_slow"));
                case "get_tr_graph_data":
                    return GraphPoints(command);
                case "next_page":
                    // The Next buttons of the bundled pages name the page that follows as their control id.
                    string next = (string)command["v"];
                    return BundledPage(next) != null ? new JObject { ["c"] = c, ["pid"] = next, ["rc"] = 0 } : Refusal(c, next);
                case "get_live_events":
                    return new JObject { ["c"] = c, ["pid"] = pid, ["rc"] = 0, ["el"] = new JArray() };
                case "set_control":
                    // As the app's own test unit does, only the EZ Setup save and profile load are
                    // answered: a page takes any set_control answer as the result of one of those.
                    string cid = (string)command["cid"];
                    if (servedPages.TryGetValue(pid ?? "", out var served) && keptPages[served] != null) Keep(keptPages[served], cid, command["v"]);
                    return cid == "save_ezconfig" || cid == "load_config_profile" ? new JObject { ["c"] = c, ["pid"] = pid, ["cid"] = cid, ["rc"] = 0 } : null;
                case "manual_mode":
                case "exited_page":
                case "keep_alive":
                    return new JObject { ["c"] = c, ["pid"] = pid, ["rc"] = 0 };
                default:
                    return Refusal(c, pid);
            }
        }

        /// <summary>The pages as the unit keeps them, by page id and the device id where one was asked for.</summary>
        readonly Dictionary<string, JObject> keptPages = new Dictionary<string, JObject>();
        /// <summary>For each page id, the key of the page last served for it: the one that its controls set.</summary>
        readonly Dictionary<string, string> servedPages = new Dictionary<string, string>();

        /// <summary>The field that a page reads its own control's value from, where it is not the control id key without "cid".</summary>
        static readonly Dictionary<string, string> PageControlFields = new Dictionary<string, string> {
            ["spcid"] = "risp", ["socid"] = "riso", ["lcid"] = "lvl", ["rpcid"] = "prip", ["icid"] = "idid"
        };

        /// <summary>
        /// The control with this id takes the value: a listed control, named by its "id", in "on" (a
        /// switch) or "v"; a page's own control, named by a "...cid" key, in the field beside it that
        /// the page reads. A control that the page does not hold changes nothing.
        /// </summary>
        static void Keep(JObject page, string cid, JToken value) {
            foreach (var control in page.DescendantsAndSelf().OfType<JObject>().ToList()) {
                if ((string)control["id"] == cid) Set(control, control["on"] != null ? "on" : "v", value);
                foreach (var key in control.Properties().Where(p => p.Name.EndsWith("cid") && (string)p.Value == cid).Select(p => p.Name).ToList()) {
                    Set(control, PageControlFields.TryGetValue(key, out var field) ? field : key.Substring(0, key.Length - 3), value);
                }
            }
        }

        /// <summary>A value is sent as text; a field that holds a number or a switch keeps it as one.</summary>
        static void Set(JObject control, string field, JToken value) {
            if (!(control[field] is JValue old) || value == null) return;
            try {
                control[field] = old.Type != JTokenType.String && value.Type == JTokenType.String ? JToken.Parse((string)value) : value;
            } catch (Newtonsoft.Json.JsonReaderException) {
                control[field] = value;
            }
        }

        int pointClock;

        /// <summary>The graph options of the bundled trending pages by id, read once.</summary>
        readonly Lazy<Dictionary<string, JToken>> graphOptions = new Lazy<Dictionary<string, JToken>>(() =>
            new[] { "tr_0_fast", "tr_0_slow", "tr_11", "tr_12" }
                .SelectMany(id => (JArray)BundledPage(id)?[id.StartsWith("tr_0") ? "gl" : "go"] ?? new JArray())
                .GroupBy(o => (string)o["id"]).ToDictionary(g => g.Key, g => g.First()));

        /// <summary>
        /// Points for the graphs asked for (gid1..gid4), each inside the range its bundled option
        /// gives, moving from call to call: a history of 30 points on the first call, then 3.
        /// </summary>
        JObject GraphPoints(JObject command) {
            int count = Math.Min((string)command["ifc"] == "true" ? 30 : 3, Math.Max(1, (int?)command["pc"] ?? 1) - 1);
            var sets = new JArray();
            for (int g = 1; g <= 4; g++) {
                string gid = (string)command["gid" + g];
                if (gid == null || !graphOptions.Value.TryGetValue(gid, out var option)) continue;
                double min = (double)option["min"], max = (double)option["max"];
                var points = new JArray();
                for (int i = 0; i < count; i++) {
                    double phase = (pointClock + i) / 6.0 + g;
                    points.Add(Math.Round(min + (max - min) * (0.5 + 0.4 * Math.Sin(phase)), 1));
                }
                sets.Add(new JObject { ["gid"] = gid, ["dpl"] = points });
            }
            pointClock += count;
            return new JObject { ["c"] = command["c"], ["pid"] = command["pid"], ["rc"] = 0, ["gdl"] = sets };
        }

        /// <summary>A bundled page as the answer to a command: its command and page id are the request's.</summary>
        static JObject Answering(JObject command, JObject page) {
            if (page == null) return Refusal((string)command["c"], (string)command["pid"]);
            page["c"] = command["c"];
            page["pid"] = command["pid"];
            return page;
        }

        static JObject Refusal(string c, string pid) => new JObject { ["c"] = c, ["pid"] = pid, ["rc"] = 1, ["ed"] = new JObject { ["m"] = "No page " + pid } };

        /// <summary>The app's bundled page for an id, read as JsonLocalReader reads it, or null.</summary>
        public static JObject BundledPage(string pageID) {
            string fileName;
            try {
                fileName = PageDirectory.GetTestJsonFilename(pageID);
            } catch (KeyNotFoundException) {
                return null;
            }
            var stream = typeof(JsonLocalReader).Assembly.GetManifestResourceStream(JsonLocalReader.Instance.GetPathForFile(fileName));
            if (stream == null) return null;
            using (var reader = new StreamReader(stream)) {
                var page = JObject.Parse(reader.ReadToEnd());
                if (page["rc"] == null) page["rc"] = 0;
                return page;
            }
        }

        readonly StringBuilder received = new StringBuilder();

        internal void Take(byte[] bytes) {
            received.Append(Encoding.UTF8.GetString(bytes));
            string text = received.ToString();
            int start = text.IndexOf('%');
            int end = start < 0 ? -1 : text.IndexOf('%', start + 1);
            if (end < 0) return;
            received.Remove(0, end + 1);
            var command = JObject.Parse(text.Substring(start + 1, end - start - 1));
            Commands.Add(command);
            CommandReceived?.Invoke(command);
            var answer = Answer(command);
            if (answer != null) Send(answer);
        }

        void Send(JObject answer) {
            byte[] bytes = Encoding.UTF8.GetBytes("jsonstart" + answer.ToString(Newtonsoft.Json.Formatting.None) + "jsonend");
            var packets = new List<byte[]>();
            for (int offset = 0; offset < bytes.Length; offset += Mtu) {
                packets.Add(bytes.Skip(offset).Take(Mtu).ToArray());
            }
            Task.Run(async () => {
                await Task.Delay(20);
                foreach (var packet in packets) Device.Characteristic.Notify(packet);
            });
        }
    }

    public class UnitAdapter : IAdapter {
        readonly StandInUnit unit;

        public UnitAdapter(StandInUnit unit) {
            this.unit = unit;
        }

        readonly BehaviorSubject<AdapterStatus> status = new BehaviorSubject<AdapterStatus>(AdapterStatus.PoweredOn);

        public bool IsScanning { get; private set; }

        /// <summary>The phone's Bluetooth is switched off or on.</summary>
        public void SetStatus(AdapterStatus newStatus) => status.OnNext(newStatus);

        public IObservable<AdapterStatus> WhenStatusChanged() => status;

        public IObservable<IScanResult> Scan() {
            IsScanning = true;
            return Observable.Timer(TimeSpan.FromMilliseconds(300)).Select(_ => (IScanResult)new ScanResult(unit.Device));
        }

        public void StopScan() {
            IsScanning = false;
        }

        class ScanResult : IScanResult {
            public ScanResult(IDevice device) {
                Device = device;
            }

            public IDevice Device { get; }
        }
    }

    class UnitDevice : IDevice, IGattService {
        readonly StandInUnit unit;
        readonly BehaviorSubject<ConnectionStatus> status = new BehaviorSubject<ConnectionStatus>(ConnectionStatus.Disconnected);

        public UnitDevice(StandInUnit unit) {
            this.unit = unit;
            Characteristic = new UnitCharacteristic(unit, this);
        }

        public UnitCharacteristic Characteristic { get; }
        public string Name => unit.Name;
        public Guid Uuid { get; } = Guid.NewGuid();
        public ConnectionStatus Status => status.Value;
        public PairingStatus PairingStatus => PairingStatus.Paired;

        public void Connect(ConnectionConfig config = null) {
            Task.Delay(100).ContinueWith(_ => status.OnNext(ConnectionStatus.Connected));
        }

        public void CancelConnection() {
            if (status.Value != ConnectionStatus.Disconnected) status.OnNext(ConnectionStatus.Disconnected);
        }

        public IObservable<ConnectionStatus> WhenStatusChanged() => status;

        public IObservable<IDevice> WhenConnected() => status.Where(s => s == ConnectionStatus.Connected).Select(_ => (IDevice)this);

        public IObservable<int> RequestMtu(int size) {
            unit.Mtu = size;
            return Observable.Return(size);
        }

        public IObservable<IGattService> DiscoverServices() => Observable.Return((IGattService)this);

        public IObservable<IGattCharacteristic> GetKnownCharacteristics(Guid serviceUuid, params Guid[] characteristicIds) => DiscoverCharacteristics();

        public IObservable<bool> PairingRequest(string pin = null) => Observable.Return(true);

        Guid IGattService.Uuid => StandInUnit.ServiceUuid;
        IDevice IGattService.Device => this;

        public IObservable<IGattCharacteristic> DiscoverCharacteristics() => Observable.Return((IGattCharacteristic)Characteristic);
    }

    class UnitCharacteristic : IGattCharacteristic {
        readonly StandInUnit unit;
        readonly Subject<CharacteristicGattResult> notifications = new Subject<CharacteristicGattResult>();
        bool notifying;

        public UnitCharacteristic(StandInUnit unit, IGattService service) {
            this.unit = unit;
            Service = service;
        }

        public IGattService Service { get; }
        public Guid Uuid => StandInUnit.CharacteristicUuid;

        internal void Notify(byte[] packet) {
            if (notifying) notifications.OnNext(new CharacteristicGattResult(this, packet));
        }

        public IObservable<CharacteristicGattResult> WhenNotificationReceived() => notifications;

        public IObservable<CharacteristicGattResult> EnableNotifications(bool useIndicationsIfAvailable = false) {
            notifying = true;
            return Observable.Return(new CharacteristicGattResult(this, null));
        }

        public IObservable<CharacteristicGattResult> DisableNotifications() {
            notifying = false;
            return Observable.Return(new CharacteristicGattResult(this, null));
        }

        public IObservable<CharacteristicGattResult> Write(byte[] value) {
            lock (unit) unit.Take(value);
            return Observable.Return(new CharacteristicGattResult(this, value));
        }
    }
}

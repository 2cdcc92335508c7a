/*
 * Stores a registry key as a hive plus a subkey path so that it can be XML-serialized, and reopens
 * the live RegistryKey on demand. The constructor splits a key's full name into those two parts.
 * The Key getter lazily opens the subkey for writing in the matching hive and caches it.
 */
using Microsoft.Win32;
using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace VeltaLor.Models.Autostarts
{
    [Serializable]
    public class SerializableRegistryKey
    {
        private RegistryKey _key;
        [XmlIgnore]
        public RegistryKey Key
        {
            get
            {
                // Opened on first access, for example after deserialization. OpenSubKey returns
                // null when the subkey no longer exists; the cache then stays null and the next
                // access tries again.
                if (_key == null)
                {
                    switch (Hive)
                    {
                        case RegistryHive.CurrentUser:
                            _key = Registry.CurrentUser.OpenSubKey(Subkey, true);
                            break;
                        case RegistryHive.LocalMachine:
                            _key = Registry.LocalMachine.OpenSubKey(Subkey, true);
                            break;
                        default:
                            // Only the two hives handled in the constructor can be reopened.
                            throw new NotImplementedException();
                    }
                }

                return _key;
            }
            set
            {
                _key = value;
            }
        }
        public RegistryHive Hive { get; set; }
        public string Subkey { get; set; }
        public SerializableRegistryKey(RegistryKey key)
        {
            string keyName = key.Name;

            if (keyName.Contains("HKEY_CURRENT_USER"))
            {
                Hive = RegistryHive.CurrentUser;
            }
            else if (keyName.Contains("HKEY_LOCAL_MACHINE"))
            {
                Hive = RegistryHive.LocalMachine;
            }
            else
            {
                throw new NotImplementedException();
            }

            // The lazy match skips to the first backslash and captures the rest. For example,
            // HKEY_CURRENT_USER\Software\Run gives Software\Run. A root key name with no backslash
            // yields an empty string.
            Subkey = Regex.Match(keyName, @".+?\\(.+)").Groups[1].Value;
        }
        /// <summary>
        /// Parameterless constructor for XmlSerializer, which then fills Hive and Subkey from the
        /// XML.
        /// </summary>
        public SerializableRegistryKey()
        { }
    }
}

/*
 * User settings of the shell (My.Settings): interface language, the five most recent models, the
 * secondary-relations view and the external tools list (XML of HerramientasDataSet). They are kept
 * per user in user.config and written by Save().
 */
using System.Configuration;

namespace MiraRa._2021.My
{
    internal sealed class MySettings : ApplicationSettingsBase
    {
        private static readonly MySettings defaultInstance = (MySettings)Synchronized(new MySettings());

        public static MySettings Default => defaultInstance;

        [UserScopedSetting, DefaultSettingValue("es")]
        public string Idioma { get => (string)this["Idioma"]; set => this["Idioma"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string MRU1 { get => (string)this["MRU1"]; set => this["MRU1"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string MRU2 { get => (string)this["MRU2"]; set => this["MRU2"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string MRU3 { get => (string)this["MRU3"]; set => this["MRU3"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string MRU4 { get => (string)this["MRU4"]; set => this["MRU4"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string MRU5 { get => (string)this["MRU5"]; set => this["MRU5"] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool VerRelacionesSecundarias { get => (bool)this["VerRelacionesSecundarias"]; set => this["VerRelacionesSecundarias"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string HerramientasExternas { get => (string)this["HerramientasExternas"]; set => this["HerramientasExternas"] = value; }
    }

    internal static class MySettingsProperty
    {
        internal static MySettings Settings => MySettings.Default;
    }
}

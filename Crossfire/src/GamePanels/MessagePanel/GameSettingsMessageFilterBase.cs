/*
 * Keeps a Show or Hide choice for each message type, behind a settings page. The constructor seeds
 * every MsgTypes value with the subclass's default. Subclass constructors then adjust single types
 * quietly through SetFilterType. Subclass properties read the table through GetFilterType and
 * write to it through UpdateFilterType, which raises change notifications.
 */
namespace Crossfire.GamePanels.MessagePanel
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Common.Settings;
    using CrossfireCore.ServerConfig.NewClient;

    public abstract class GameSettingsMessageFilterBase : SettingsPage
    {
        private Dictionary<MsgTypes, FilterType> _MessageFilters;

        public override string SettingsDefaultGroupName => "Messages Panel";

        public GameSettingsMessageFilterBase()
        {
            _MessageFilters = new Dictionary<MsgTypes, FilterType>();

            // DefaultFilterType is read here before the subclass constructor body runs, so an
            // override must return a constant rather than rely on subclass fields.
            foreach (MsgTypes mt in Enum.GetValues(typeof(MsgTypes)))
                _MessageFilters[mt] = DefaultFilterType;
        }

        protected abstract FilterType DefaultFilterType { get; }

        protected void UpdateFilterType(MsgTypes msgType, FilterType filterType, [CallerMemberName] string SettingName = "")
        {
            // Assigning the value a type already holds returns here, so no notification fires.
            if (_MessageFilters[msgType] == filterType) return;
            FilterType TempOld = _MessageFilters[msgType];
            _MessageFilters[msgType] = filterType;
            // SettingName comes from CallerMemberName, so it is the calling property's name, for
            // example MessageTypeBook.
            OnPropertyChanged(SettingName);
            OnSettingChanged(SettingName, TempOld, filterType, false);
        }

        protected void SetFilterType(MsgTypes msgType, FilterType filterType) => _MessageFilters[msgType] = filterType;

        public FilterType GetFilterType(MsgTypes msgType)
        {
            if (_MessageFilters.TryGetValue(msgType, out FilterType ft)) return ft;
            // Reached only for a value outside the enum, since the constructor filled every
            // defined one.
            return FilterType.Show;
        }

        public enum FilterType
        {
            Hide,
            Show,
        }
    }
}

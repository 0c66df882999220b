namespace VelbeTo.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
            this.SettingsSaving += this.SettingsSavingEventHandler;
        }
        
        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e) {
            // Mono writes a setting that was never set as an empty value, which then reads back
            // as empty (ShowPeriode "" no longer parses): each one is set to its own value so
            // that it is written as it is.
            foreach (System.Configuration.SettingsProperty Property in this.Properties) {
                this[Property.Name] = this[Property.Name];
            }
        }
    }
}

/*
 * Exposes the app configuration's run environment and shows its label only for the RC or Test
 * environments.
 */
using MelriVan.Models.Core;

namespace MelriVan.Pages.Settings
{
    public class SettingsMenuViewModel : BaseViewModel
    {
        public RunEnvironment Environment => AppPropRuntime.AppConfig.Environment;

        public bool EnvironmentLabelVisible => Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test;
    }
}

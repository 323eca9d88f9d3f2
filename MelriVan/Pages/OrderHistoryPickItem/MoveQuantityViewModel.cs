/*
 * Holds the bindable state for moving a quantity of an item: an identifier, a label, the chosen
 * quantity and its limit, plus a flag for showing the environment label. Each setter goes through
 * the base class's SetProperty.
 */
namespace MelriVan.Pages.OrderHistoryPickItem
{
    using MelriVan.Models.Core;

    public class MoveQuantityViewModel : BaseViewModel
    {
        #region props

        #region main

        private int _idKod;

        public int IdKod
        {
            get { return _idKod; }
            set => SetProperty(ref _idKod, value);
        }

        private string _label;

        public string Label
        {
            get { return _label; }
            set => SetProperty(ref _label, value);
        }

        private int _quantity;

        public int Quantity
        {
            get { return _quantity; }
            set => SetProperty(ref _quantity, value);
        }

        private int _maxQuantity;

        public int MaxQuantity
        {
            get { return _maxQuantity; }
            set => SetProperty(ref _maxQuantity, value);
        }

        /// <summary>
        /// Read from the app configuration on each access rather than stored here.
        /// </summary>
        public RunEnvironment Environment => AppPropRuntime.AppConfig.Environment;

        /// <summary>
        /// True only for RC or Test; any other environment hides the label.
        /// </summary>
        public bool EnvironmentLabelVisible
              => Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test;

        #endregion main

        #endregion props
    }
}

/*
 * Carries input for creating a table: the table list, name, premises id, note and pending
 * operation type, plus the environment badge read from the shared app configuration. Only Tables
 * notifies bound views when it is replaced; the other inputs are plain auto-properties.
 */
using System;
using System.Collections.Generic;
using MelriVan.Models.Core;
using Xamarin.Forms;

namespace MelriVan.ViewModels
{
    public class NewTableViewModel : BaseViewModel
    {

		List<ProvozovnaStulItem> _tables;
		public List<ProvozovnaStulItem> Tables
		{
			get { return _tables; }
			set { SetProperty(ref _tables, value); }
		}

		public string TableName { get; set; }

		public int? IdProvozovna { get; set; }
		public string Note { get; set; }

		public StulAktualniOpTypeEnum PendingOpType { get; set; }

		public RunEnvironment Environment
		{
			get => AppPropRuntime.AppConfig.Environment;
		}

		public bool EnvironmentLabelVisible
		{
			// True only for the RC and Test environments; an unset environment shows no badge.
			get => Environment != null && (Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test);
		}

		public NewTableViewModel()
		{
		}
	}
}

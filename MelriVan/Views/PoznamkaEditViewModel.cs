using MelriVan.Models.Core;
using System;
using Xamarin.Forms;
using Autofac;

namespace MelriVan.Views
{
    public class PoznamkaEditViewModel : BaseViewModel
    {
        private string _tableName;
        private string _note;
        private string _oldnote;
        private bool _isObjPoznamka;

        public string TableName
        {
            get { return _tableName; }
            set { SetProperty(ref _tableName, value); }
        }

        public string Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        public string OldNote
        {
            get { return _oldnote; }
            set { SetProperty(ref _oldnote, value); }
        }

        /// <summary>
        /// Plain auto-properties, so unlike TableName, Note, OldNote and IsObjPoznamka, assignments
        /// here do not go through SetProperty.
        /// </summary>
        public int IdTable { get; set; }

        public string Title { get; set; }



        /// <summary>
        /// Read from the shared runtime configuration on every get rather than stored in this view
        /// model.
        /// </summary>
        public RunEnvironment Environment
        {
            get => AppPropRuntime.AppConfig.Environment;
        }

        public bool EnvironmentLabelVisible
        {
            // True only for the RC and Test environments; any other EnvironmentItem value gives
            // false.
            get => Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test;
        }

        public bool IsObjPoznamka
        {
            get { return _isObjPoznamka; }
            set { SetProperty(ref _isObjPoznamka, value); }
        }

        public PoznamkaEditViewModel()
        {
            // At construction no setter has run yet, so _note is still null here and OldNote
            // starts as string.Empty.
            if (Note == null) // not initilized
                OldNote = string.Empty;
            else
                OldNote = Note;
        }

    }
}

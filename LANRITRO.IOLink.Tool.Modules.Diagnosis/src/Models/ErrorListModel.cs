/*
 * Reads one error parameter of the current device record by record and tells subscribers about
 * each record. ReadErrorListFromHardware walks subindexes from 0 upward. For each one it reuses
 * the cached ErrorRecordModel for that index and subindex, or creates and keeps a new one. It asks
 * the record to read itself and publishes it through ErrorRecordChangesEvent. The walk stops at
 * the first read that returns false. SetRestInvalid then invalidates and publishes later cached
 * records of the same index, so leftovers from a longer earlier read stop showing as valid.
 */
using LANRITRO.IOLink.Tool.Services.Interfaces;
using LANRITRO.SoftwareDesign.Infrastructure.Container;
using Prism.Events;
using System.Collections.Generic;
using System.Linq;

namespace LANRITRO.IOLink.Tool.Modules.Diagnosis.Models
{
    public class ErrorListModel
    {
        private readonly IAppSettingsService settingsService;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Cache kept across calls and looked up by Index and SubIndex, so repeated reads update
        /// the same objects rather than adding duplicates.
        /// </summary>
        private List<ErrorRecordModel> errorModelsList = new List<ErrorRecordModel>();

        public ErrorListModel(IAppSettingsService settingsService, IEventAggregator eventAggregator)
        {
            this.settingsService = settingsService;
            this.eventAggregator = eventAggregator;
        }

        public void ReadErrorListFromHardware(ushort errorParameterFieldIndex, 
                                                ushort timeNowParIndex, 
                                                bool isLanguageChanged)
        {

            bool readErrors = true;
            ushort subindex = 0;
            while (readErrors)
            {
                ErrorRecordModel errorModel = errorModelsList.FirstOrDefault(r => r.SubIndex == subindex && r.Index == errorParameterFieldIndex);
                if (errorModel == null)
                {
                    errorModel = new ErrorRecordModel(settingsService, errorParameterFieldIndex, subindex);
                    errorModelsList.Add(errorModel);
                }

                readErrors = errorModel.ReadFromHardware(settingsService.GetDeviceOrNull(), timeNowParIndex, isLanguageChanged);
                eventAggregator.GetEvent<ErrorRecordChangesEvent>().Publish(errorModel);

                subindex++;
            }

            // The loop has already incremented subindex past the record that ended it; e.g. if 0
            // to 2 read valid and 3 fails, the check starts at 3.
            SetRestInvalid(subindex - 1, errorParameterFieldIndex);
        }

        /// <summary>
        /// Sets the rest subindexes to invalid in the case maximum number of records has been reduced in device
        /// </summary>
        /// <param name="subindex"></param>
        private void SetRestInvalid(int subindex, ushort errorParameterFieldIndex)
        {
            List<ErrorRecordModel> list = errorModelsList.Where(r => r.SubIndex >= subindex && r.Index == errorParameterFieldIndex).ToList();
            foreach (ErrorRecordModel errorRec in list)
            {
                if (errorRec.IsValid)
                {
                    errorRec.State = "Valid";
                    errorRec.IsValid = false;
                    eventAggregator.GetEvent<ErrorRecordChangesEvent>().Publish(errorRec);
                }
            }
        }
    }
}

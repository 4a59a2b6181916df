/*
 * Builds the subset of local user rows whose PINs the area service lists for a device, and records
 * the outcome of saving fingerprint templates and face photos for a user. Each save result updates
 * the per-run success or failure counters and pushes a status message. SyncAreaPinsAsync replaces
 * the shared dt field before filtering it.
 */
namespace Ingress.User
{
	using System;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Timers;
	using System.Windows;
	using System.Windows.Controls;
	using AppLib;
	using AppLib.Data;
	using AppLib.Data.api;
	using AppLib.lib;
	using AppLib.model;
	using zkemkeeper;

	/// <summary>
	/// Interaction logic for of ImportFromDevice.xaml
	/// </summary>
	public partial class ImportFromDevice : UserControl
	{
		private async Task<DataTable> SyncAreaPinsAsync(DeviceInfo objDevice)
		{
			// Reloads the shared dt field, so any later code reading dt sees this refreshed table.
			this.dt = await this.GetUserDatatable();

			// Clone copies only the schema, giving an empty table with the same columns that
			// ImportRow can fill.
			DataTable dtNew = this.dt.Clone();

			AdmsAreaPersonPins resultPins = await ADMSapi.GetAreaPersonPinsByCode(objDevice.DeviceID.ToString());

			foreach (string pin in resultPins.pins)
			{
				// Single quotes are doubled, so a PIN a'b becomes 'a''b' in the filter expression;
				// a null PIN is matched as an empty string.
				DataRow[] drRow = this.dt.Select("PIN = '" + (pin ?? string.Empty).Replace("'", "''") + "'");
				// PINs with no local row are skipped, and only the first matching row is copied; a
				// PIN repeated in the list is copied again.
				if (drRow.Length != 0)
				{
					dtNew.ImportRow(drRow[0]);
				}
			}

			return dtNew;
		}

		private void ImportFingerprintTemplate(string a, AdmsTemplateInfo b)
		{
			if (Function.User_AWDMSBioTemplate_InsertFp(a, b))
			{
				clsFuncs.WriteClientUserLog(StringResources.StringResources.GetString2(505278), a, StringResources.StringResources.GetString2(505296), StringResources.StringResources.GetString2(505308), "", "");
				// The log entry is always written, but the counter and status change only when the
				// version equals this resource string.
				if (b.version == StringResources.StringResources.GetString2(505318))
				{
					this.fingerprintSuccessCount++;

					this.ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(505326)).Replace(StringResources.StringResources.GetString2(505378), a), false);
				}
			}
			else
			{
				// Failures are counted only when the version matches this resource string, which
				// is a different key from the success branch.
				if (b.version == StringResources.StringResources.GetString2(505386))
				{
					this.fingerprintFailCount++;

					this.ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(505394)).Replace(StringResources.StringResources.GetString2(505444), a), true);
				}
			}
		}

		private void ImportFacePhoto(string a, string b)
		{
			if (Function.User_AWDMSBioTemplate_InsertFacePhoto(a, b))
			{
				clsFuncs.WriteClientUserLog(StringResources.StringResources.GetString2(505452), a, StringResources.StringResources.GetString2(505470), StringResources.StringResources.GetString2(505492), "", "");
				this.facePhotoSuccessCount++;

				this.ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(505502)).Replace(StringResources.StringResources.GetString2(505540), a), false);
			}
			else
			{
				this.facePhotoFailCount++;

				this.ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(505548)).Replace(StringResources.StringResources.GetString2(505584), a), true);
			}
		}
	}
}

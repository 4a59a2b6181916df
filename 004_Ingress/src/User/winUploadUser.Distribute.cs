/*
 * Pushes a list of users to devices for the chosen data categories and then reports per-category
 * results on the export status display. DistributeUserInfo resets the shared counters, optionally
 * awaits PushClearUserinfo, shows a start message listing the chosen categories, and awaits
 * AdmsUser. It then reads the counter pairs as they stand after AdmsUser returns and shows one
 * status line per chosen category. The counters are instance fields, so two overlapping runs on
 * the same window would share and overwrite them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using static AppLib.lib.clsFuncs;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadUser.xaml
    /// </summary>
    public partial class winUploadUser : DXWindow
    {
        /// <summary>
        /// Fourteen counters in seven pairs: a count and a matching "Succeed" count for user info,
        /// card, photo, access, fingerprint, face and fingerprint-face. This method only zeroes and
        /// reads them, so the values reported are whatever they hold once AdmsUser has completed.
        /// </summary>
        int iSuccessUser = 0, iSuccessUserFpSucceed = 0, iSuccessCard = 0, iSuccessCardSucceed = 0, iSuccessPhoto = 0, iSuccessPhotoSucceed = 0, iSuccessAccess = 0, iSuccessAccessSucceed = 0, iSuccessFp = 0, iSuccessFpSucceed = 0, iSuccessFace = 0, iSuccessFaceSucceed = 0, iSuccessFpFace = 0, iSuccessFpFaceSucceed = 0;
        /// <summary>
        /// The six category flags decide both what is passed on for clearing and upload and which
        /// result lines are shown. isKeep false means existing data is cleared before the upload.
        /// Each status line goes to exportToDevice together with sbText.
        /// </summary>
        async Task DistributeUserInfo(List<ObjUserInfo> _user, bool is_UserInfo, bool is_Card, bool is_Photo, bool is_Access, bool is_Fp, bool is_Face, bool isKeep)
        {
            // Zeroing every counter first keeps the results of an earlier run on this window out
            // of this run's report.
            iSuccessUser = iSuccessUserFpSucceed = iSuccessCard = iSuccessCardSucceed = iSuccessPhoto = iSuccessPhotoSucceed = iSuccessAccess = iSuccessAccessSucceed = iSuccessFp = iSuccessFpSucceed = iSuccessFace = iSuccessFaceSucceed = iSuccessFpFace = iSuccessFpFaceSucceed = 0;
            try
            {
                // Clearing is awaited before anything is uploaded, so the clear finishes before
                // AdmsUser starts. With isKeep true this step is skipped entirely.
                if (!isKeep) await PushClearUserinfo(_user, is_UserInfo, is_Card, is_Photo, is_Access, is_Fp, is_Face);

                // Builds a combined label with one or more text pieces per selected flag;
                // fingerprint adds four pieces, the other categories two. With no flag set the
                // text stays empty and no start or finish message is shown.
                string strUpData = string.Empty;
                strUpData += is_UserInfo ? PopulateMultilangual(2003514) + PopulateMultilangual(2003526) : "";
                strUpData += is_Card ? PopulateMultilangual(2003534) + PopulateMultilangual(2003552) : "";
                strUpData += is_Photo ? PopulateMultilangual(2003560) + PopulateMultilangual(2003574) : "";
                strUpData += is_Access ? PopulateMultilangual(2003582) + PopulateMultilangual(2003608) : "";
                strUpData += is_Fp ? PopulateMultilangual(2003616) + PopulateMultilangual(2003642) + PopulateMultilangual(2003650) + PopulateMultilangual(2003670) : "";
                strUpData += is_Face ? PopulateMultilangual(2003678) + PopulateMultilangual(2003690) : "";
                if (!string.IsNullOrWhiteSpace(strUpData))
                {
                    // Drops the last two characters of the combined text; for example, a
                    // 10-character text becomes its first 8. A non-blank text shorter than two
                    // characters makes Remove throw, and the catch below then handles it.
                    strUpData = strUpData.Remove(strUpData.Length - 2, 2);
                    this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2003698), PopulateMultilangual(2003710) + PopulateMultilangual(2003726) + strUpData, false, sbText);
                }

                // Upload runs after the start message, and the counters read below are only
                // meaningful once this await has completed.
                await AdmsUser(_user, isKeep, is_UserInfo, is_Card, is_Photo, is_Access, is_Fp, is_Face);

                // The finish message is built by replacing a placeholder piece of one text with
                // the combined category label from above.
                if (!string.IsNullOrWhiteSpace(strUpData)) this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2003732), PopulateMultilangual(2003744).Replace(PopulateMultilangual(2003768), strUpData), false, sbText);
                // Clearing the text here keeps the category label from leaking into the result
                // messages that reuse this variable.
                strUpData = string.Empty;
                //upload
                if (is_UserInfo)
                {
                    if (iSuccessUser > 0)
                    {
                        // When the Succeed count is zero, one template gets the count substituted
                        // in. Otherwise two templates are joined by a separator, the first
                        // carrying iSuccessUser and the second iSuccessUserFpSucceed. For example,
                        // 5 and 0 yield a single message with 5, while 5 and 2 yield both numbers.
                        strUpData = iSuccessUserFpSucceed == 0 ?
                            PopulateMultilangual(2003888).Replace(PopulateMultilangual(2003934), iSuccessUser.ToString()) :
                            PopulateMultilangual(2003776).Replace(PopulateMultilangual(2003822), iSuccessUser.ToString()) + PopulateMultilangual(2003830) +
                            PopulateMultilangual(2003836).Replace(PopulateMultilangual(2003880), iSuccessUserFpSucceed.ToString());
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2003942), strUpData, false, sbText);
                    }
                    else
                    {
                        // A zero count takes this branch, which is the only kind of call in this
                        // method that passes true as the third argument.
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2003954), PopulateMultilangual(2003966), true, sbText);
                    }
                }

                // Card, photo, access and face repeat the user-info pattern, each with its own
                // text ids and counter pair.
                if (is_Card)
                {
                    if (iSuccessCard > 0)
                    {
                        strUpData = iSuccessCardSucceed == 0 ?
                            PopulateMultilangual(2004106).Replace(PopulateMultilangual(2004144), iSuccessCard.ToString()) :
                            PopulateMultilangual(2004010).Replace(PopulateMultilangual(2004048), iSuccessCard.ToString()) + PopulateMultilangual(2004056) +
                            PopulateMultilangual(2004062).Replace(PopulateMultilangual(2004098), iSuccessCardSucceed.ToString());
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2004152), strUpData, false, sbText);
                    }
                    else
                    {
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2004164), PopulateMultilangual(2004176), true, sbText);
                    }
                }

                if (is_Photo)
                {
                    if (iSuccessPhoto > 0)
                    {
                        strUpData = iSuccessPhotoSucceed == 0 ?
                            PopulateMultilangual(2004328).Replace(PopulateMultilangual(2004376), iSuccessPhoto.ToString()) :
                            PopulateMultilangual(2004212).Replace(PopulateMultilangual(2004260), iSuccessPhoto.ToString()) + PopulateMultilangual(2004268) +
                            PopulateMultilangual(2004274).Replace(PopulateMultilangual(2004320), iSuccessPhotoSucceed.ToString());
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2004384), strUpData, false, sbText);
                    }
                    else
                    {
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2004396), PopulateMultilangual(2004408), true, sbText);
                    }
                }

                if (is_Access)
                {
                    if (iSuccessAccess > 0)
                    {
                        strUpData = iSuccessAccessSucceed == 0 ?
                            PopulateMultilangual(2004578).Replace(PopulateMultilangual(2004630), iSuccessAccess.ToString()) :
                            PopulateMultilangual(2004454).Replace(PopulateMultilangual(2004506), iSuccessAccess.ToString()) + PopulateMultilangual(2004514) +
                            PopulateMultilangual(2004520).Replace(PopulateMultilangual(2004570), iSuccessAccessSucceed.ToString());
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2004638), strUpData, false, sbText);
                    }
                    else
                    {
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2004650), PopulateMultilangual(2004662), true, sbText);
                    }
                }

                if (is_Fp)
                {
                    if (iSuccessFp > 0)
                    {
                        strUpData = iSuccessFpSucceed == 0 ?
                            PopulateMultilangual(2004836).Replace(PopulateMultilangual(2004888), iSuccessFp.ToString()) :
                            PopulateMultilangual(2004712).Replace(PopulateMultilangual(2004764), iSuccessFp.ToString()) + PopulateMultilangual(2004772) +
                            PopulateMultilangual(2004778).Replace(PopulateMultilangual(2004828), iSuccessFpSucceed.ToString());
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2004896), strUpData, false, sbText);
                    }
                    else
                    {
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2004908), PopulateMultilangual(2004920), true, sbText);
                    }
                    // The fingerprint-face result is reported only under is_Fp and has no zero
                    // branch, so nothing is shown when its count is zero.
                    if (iSuccessFpFace > 0)
                    {
                        strUpData = iSuccessFpFaceSucceed == 0 ?
                           PopulateMultilangual(2005066).Replace(PopulateMultilangual(2005104), iSuccessFpFace.ToString()) :
                           PopulateMultilangual(2004970).Replace(PopulateMultilangual(2005008), iSuccessFpFace.ToString()) + PopulateMultilangual(2005016) +
                           PopulateMultilangual(2005022).Replace(PopulateMultilangual(2005058), iSuccessFpFaceSucceed.ToString());
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2005112), strUpData, false, sbText);
                    }
                }

                if (is_Face)
                {
                    if (iSuccessFace > 0)
                    {
                        strUpData = iSuccessFaceSucceed == 0 ?
                            PopulateMultilangual(2005220).Replace(PopulateMultilangual(2005258), iSuccessFace.ToString()) :
                            PopulateMultilangual(2005124).Replace(PopulateMultilangual(2005162), iSuccessFace.ToString()) + PopulateMultilangual(2005170) +
                            PopulateMultilangual(2005176).Replace(PopulateMultilangual(2005212), iSuccessFaceSucceed.ToString());
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2005266), strUpData, false, sbText);
                    }
                    else
                    {
                        this.exportToDevice.ShowCurrentUpdateStatus(PopulateMultilangual(2005278), PopulateMultilangual(2005290), true, sbText);
                    }
                }
                // Releases the last message text once every selected category has been reported.
                strUpData = null;
            }
            catch (Exception ex)
            {
                // Any exception from clearing, uploading or building the messages skips the
                // remaining reports and is only logged with its message. It is not rethrown, so a
                // caller's await completes normally.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, PopulateMultilangual(2005326), PopulateMultilangual(2005400), ex.Message);
            }
        }
    }
}

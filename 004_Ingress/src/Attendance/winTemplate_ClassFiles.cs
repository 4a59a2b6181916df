/*
 * Saves edits to an attendance export template and logs each change. Each method compares values
 * held by the details or payroll control with new values. It writes changed values through AppLib
 * data calls and records the old and new value in the client attendance log.
 * ExportSummary_Details_SaveChanges gathers all changed fields into two parallel lists and sends
 * them in one multi-field update, chosen by the export type in the selected item's Tag. The
 * payroll methods each write one field and log only when the update call returns true. Every
 * method catches any exception and writes it to the error log without rethrowing, so callers get
 * no failure signal.
 */
namespace Ingress.Attendance
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using DevExpress.Xpf.Core;

    public partial class winTemplate : DXWindow
    {
        /// <summary>
        /// Compares each option in objSummary with the copy held in
        /// ucTemplateDetails.objExportOptions. Every difference becomes one key and one new value
        /// plus a client log line. The shared fields from Delimited to ColumnHeader are checked
        /// before the export type is read, so they are saved by whichever type-specific update
        /// runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportSummary_Details_SaveChanges(AppLib.Data.model.ExportAttnOptions objSummary)
        {
            // hashkeys and hashvalues are parallel lists: entry i of hashkeys names the stored
            // column and entry i of hashvalues holds its new text. Every block appends to both
            // together, so the counts always match.
            List<string> hashkeys = new List<string>();
            List<string> hashvalues = new List<string>();

            try
            {
                // Example: if the stored Delimited differs from the new one, one key and the new
                // value are appended, and the log gets the target ID, the old value and the new
                // value. Equal values add nothing and write no log line.
                if (ucTemplateDetails.objExportOptions.Delimited != objSummary.Delimited)
                {
                    hashkeys.Add("뚠袬縰탲해ꪶ芸ꪺ럼꫾ꮀ終券籆꺈럊때耎");
                    hashvalues.Add(objSummary.Delimited);
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("笘⧍꣏몑䫓⫕銗㫙㫛㯝佟㳡磣氥켧Ｉ￫ベパࡱ", ucTemplateDetails.sTargetID, "敩썫挭愯搱桳琵男砹쁻흽욿腁뾃틅苇橉趋ڍ", "䏐䕒䱔䝖䱘䱚䱜䁠䕢坤䅦䝨䱪䱬䱮䕰䱲与", ucTemplateDetails.objExportOptions.Delimited, objSummary.Delimited);
                }
                if (ucTemplateDetails.objExportOptions.Hundredth != objSummary.Hundredth)
                {
                    hashkeys.Add("䀳子怷尹脻尽弿匁儃偅组哧啩堫卭启");
                    hashvalues.Add(objSummary.Hundredth);
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("綘縚睜疞綠痢臤符罨羪翬肮蚰糲腴蔶", ucTemplateDetails.sTargetID, "芸虺蒼谾血蓂袄羆裈蕊蚌襌褎蔀褚襞볠뼂", "厬吮台呲吶厸呺呼呾呀呂咄呆呈做", ucTemplateDetails.objExportOptions.Hundredth, objSummary.Hundredth);
                }
                if (ucTemplateDetails.objExportOptions.Append != objSummary.Append)
                {
                    hashkeys.Add("笘⧍꣏몑");
                    hashvalues.Add(objSummary.Append);
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("쑰쑲쑴쏶쏸쏺뻬뻎뵆븠뮒믴뽪粴퇸巺榼箾簘⁲", ucTemplateDetails.sTargetID, "茊苌荎荐菒萔葖躘颛髝魟鳡鰣魥鳧ﾩ", "豪豼豔豠豼豞豈豂豌貦谪豦豬豔豆谦", ucTemplateDetails.objExportOptions.Append, objSummary.Append);
                }
                if (ucTemplateDetails.objExportOptions.Separated != objSummary.Separated)
                {
                    hashkeys.Add("ﺰ鷧鰩鿫鈭釯餱館");
                    hashvalues.Add(objSummary.Separated);
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("赔赞趜趞赨赞赚赘趒趚趜趞趠闌牪閶", ucTemplateDetails.sTargetID, "踔躖蹘蹜躔躎踖踜蹠譢詺諤諦譤訪", "購覜覐兎覔覚視觺覆覾觀觸觚觘覈観", ucTemplateDetails.objExportOptions.Separated, objSummary.Separated);
                }
                if (ucTemplateDetails.objExportOptions.MDB != objSummary.MDB)
                {
                    hashkeys.Add("説㭧㹩丫㕭㝯㉱㝳");
                    hashvalues.Add(objSummary.MDB);
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("孤屦屨屪孬孮孰嶲媴并強娺夼嶾孀", ucTemplateDetails.sTargetID, "官宩姫姭宯姱姳姵孷孹娻娽娿孁", "掸搷搹搻掽掿捁搇揉揋掄揈揶揀搜", ucTemplateDetails.objExportOptions.MDB, objSummary.MDB);
                }
                if (ucTemplateDetails.objExportOptions.HourFormat != objSummary.HourFormat)
                {
                    hashkeys.Add("⅄卆合厊同叐劒厔卖厚厘厒叔卒厜");
                    hashvalues.Add(objSummary.HourFormat);
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("甠琢琤琦琨瑪瑬甼並畺畨畢畤畦甮琶", ucTemplateDetails.sTargetID, "㳢澠澞澨澺潌濮塰売墴埶坸岺峼壾墀", "蚄蚆蚈蚊蚌蚎蚔蒖蚖蒘蒎蚀蒀蚞蒊", ucTemplateDetails.objExportOptions.HourFormat, objSummary.HourFormat);
                }
                if (ucTemplateDetails.objExportOptions.DateFormat != objSummary.DateFormat)
                {
                    hashkeys.Add("卐⊂圔反圙卣卩侫卟卯即侳匭");
                    hashvalues.Add(objSummary.DateFormat);
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("㯩ⷫⷭ⯯㯱⯳⯵⻷ⱹ㳻㷽㯿㮁㯃ⷅ", ucTemplateDetails.sTargetID, "㷀㧂㧄㧆㧈㧊㧌㳎㧐㧒㳔㧖㧘㧚㳜㧞", "㳼㧾户㷂㳄㓆㫈户㳪㳬㓮㳮㓰戲㧶", ucTemplateDetails.objExportOptions.DateFormat, objSummary.DateFormat);
                }
                // This is the last field shared by both export types. Everything after the switch
                // depends on the type.
                if (ucTemplateDetails.objExportOptions.ColumnHeader != objSummary.ColumnHeader)
                {
                    hashkeys.Add("ꯈ뿊료렎뽐ꁒ鯔ꁖꀘꀚ拜讞ꁠ꟢ꁤꀦꀨ耪썬ꀰ膲ꁶ");
                    hashvalues.Add(objSummary.ColumnHeader);
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("ﱨ粪粬粮籰籲粴粶粸診眼精糀類糄粆糈", ucTemplateDetails.sTargetID, "翌׍朑飓飕褗飙飛餟餡餣餥餷餩餫飯飱", "雨雲雲雲訲虴虶虸虺虼云虠虂虄虆虈", ucTemplateDetails.objExportOptions.ColumnHeader, objSummary.ColumnHeader);
                }
                // Tag must be an object array with at least four elements. A null item, a Tag of
                // another type or a shorter array throws here, which skips every update and goes
                // to the catch block.
                var lstrExportType = ((object[])mySelectedItem.Tag)[3].ToString();

                // The export type decides which extra fields are compared and which update routine
                // receives the lists. A type matching neither case writes nothing to storage.
                switch (lstrExportType)
                {
                    case "休｡佣を依㉍":
                        {
                            // The first export type also compares job costing, terminal ID
                            // settings, hour length and grouping. These are appended to the same
                            // lists after any shared-field changes.
                            if (ucTemplateDetails.objExportOptions.JobCosting != objSummary.JobCosting)
                            {
                                hashkeys.Add("墘播斞暊恜㉞⪠");
                                hashvalues.Add(objSummary.JobCosting);
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog("畸畹畻番畿噁畃噅畇番番畍畏番", ucTemplateDetails.sTargetID, "囼❾☀☂☄⁆☈噊☌☎☐㒒☔", "囦囨囪囬囮困囲围㗶囸固耟囼图囂㕄囊", ucTemplateDetails.objExportOptions.JobCosting, objSummary.JobCosting);
                            }
                            if (ucTemplateDetails.objExportOptions.TerminalID != objSummary.TerminalID)
                            {
                                hashkeys.Add("瘏摑斓晕愗丙见");
                                hashvalues.Add(objSummary.TerminalID);
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog("盤磖磘磚磜瓞礠磨磪瓬磮磰磲磴磶砸", ucTemplateDetails.sTargetID, "曠朢朤朦木未本朮朰朲朴朶朸机朼朾", "攔擖擘據擜擞擠擢擤攦擨擪擬攮擰擲攴", ucTemplateDetails.objExportOptions.TerminalID, objSummary.TerminalID);
                            }
                            if (ucTemplateDetails.objExportOptions.SplitTerminalID != objSummary.SplitTerminalID)
                            {
                                hashkeys.Add("꧐轒膔륖래得鏜怞軠鷢");
                                hashvalues.Add(objSummary.SplitTerminalID);
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog("ꣀ뻂뻄뻆뻈뻊뻌뻎뻐뿒뻔뻖😘뻚뻜", ucTemplateDetails.sTargetID, "鏠鏢鏤鏦鏨鏪鏬鏮鏰鏲鏴鏶鏸鏺鏼", "蛀蛂蛄蛆蛈蛊蛌蛎蛐蛒蛔蛖蛘蛚蛜", ucTemplateDetails.objExportOptions.SplitTerminalID, objSummary.SplitTerminalID);
                            }
                            if (ucTemplateDetails.objExportOptions.TerminalIDLength != objSummary.TerminalIDLength)
                            {
                                hashkeys.Add("鏩蒱꽳略㈵劷湹꺻踽汿먁塃灅");
                                hashvalues.Add(objSummary.TerminalIDLength);
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog("㏐ᇒᇔ㏖ᇘᇚᇜᇞ㏠ᇢ㛤ᇦ㏨ᇪ㛬ᇮ", ucTemplateDetails.sTargetID, "ᆀ㚂ᆄإᆈᆊᆌᆎ㚐ᆒ㚔ᆖᆘ㚜ᆚ㚞", "‼₾⁀⁂₄⁆⁈⁊₌⁎⁐⁒ₔ⁖⁘", ucTemplateDetails.objExportOptions.TerminalIDLength, objSummary.TerminalIDLength);
                            }
                            if (ucTemplateDetails.objExportOptions.HourLength != objSummary.HourLength)
                            {
                                hashkeys.Add("즤짆烨燨循彬席");
                                hashvalues.Add(objSummary.HourLength);
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog("煐熒熔熖燘燚煜煞燠煢煤燨煪煬", ucTemplateDetails.sTargetID, "牀牂牄牆版牊牀爌譔牐牒牔牖😘", "獠獢獤獦獨獪獬獮獰获獴獶獸獺", ucTemplateDetails.objExportOptions.HourLength, objSummary.HourLength);
                            }
                            if (ucTemplateDetails.objExportOptions.GroupBy != objSummary.GroupBy)
                            {
                                hashkeys.Add("窤兆囨嚪娬⋮噰圲");
                                hashvalues.Add(objSummary.GroupBy);
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog("籼箠箢箤箦箨箪箬箮箰箲箴箶箸箺", ucTemplateDetails.sTargetID, "簘簚簜簞簠簢簤簦簨簪簬簮簠簲", "粘粖粘粚粜粞粠粢粤粦粨粪粬粮辰", ucTemplateDetails.objExportOptions.GroupBy, objSummary.GroupBy);
                            }

                            // The database call is skipped when no field changed. Example: if only
                            // HourFormat and GroupBy differ, two keys and two values go out in a
                            // single call for this template ID.
                            if (hashkeys.Count > 0)
                            {
                                AppLib.lib.clsSQL.ExportAttn_Details_UpdateMultiRecord(ucTemplateDetails.lstrTemplateID.ToString(), hashkeys, hashvalues);
                            }
                            break;
                        }
                    // The second export type adds only LeaveHour to the comparison. It sends the
                    // lists to the summary update routine instead of the details one.
                    case "貔貖買貘貚貄贆豈贎":
                        {
                            if (ucTemplateDetails.objExportOptions.LeaveHour != objSummary.LeaveHour)
                            {
                                hashkeys.Add("꺄뻆너꽊꾌켎곐곒뫔곖곘곚곜곞");
                                hashvalues.Add(objSummary.LeaveHour);
                                AppLib.lib.clsFuncs.WriteClientAttendanceLog("ꚙ뾛뮝뒟땡떣떥듧떩듫떭듯등떷", ucTemplateDetails.sTargetID, "逬傮㌲倴使㐶倸债值人倾偀下偄倆", "椚椞椠椢椤恦椨椪椬椮椰椲椴椶椸", ucTemplateDetails.objExportOptions.LeaveHour, objSummary.LeaveHour);
                            }
                            // The same empty-list guard applies, so an unchanged template issues
                            // no summary update.
                            if (hashkeys.Count > 0)
                            {
                                AppLib.lib.clsSQL.ExportAttn_Summary_UpdateMultiRecord(ucTemplateDetails.lstrTemplateID.ToString(), hashkeys, hashvalues);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its full text and swallowed. Client log lines
                // written before the failure stay in place.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "厲呭咩々存打嗥堬卥嶱嬷娹夻嵽桿态", "搕搖木漠潜粰繬朝鰸킺과ꧾꌀ", ex.ToString());
            }

        }

        /// <summary>
        /// Builds the old date range from ucPayroll's stored start and end and the new range from
        /// the arguments. Each range is two formatted dates joined by the same separator. The new
        /// range is written and logged only when the two texts differ.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void UBSPayroll_SaveChanges(DateTime start, DateTime end)
        {
            string new_daterange = string.Empty;
            string old_daterange = string.Empty;

            try
            {

                // The check compares the formatted text, not the DateTime values. Two dates that
                // differ only in parts the format leaves out count as unchanged and trigger no
                // write.
                old_daterange = ucPayroll.olddtstart.ToString("甠琢琤琦琨") + "갾" + ucPayroll.olddtend.ToString("畺畨畢畤畦甮琶");
                new_daterange = start.ToString("瑪瑬甼並畺畨畢畤畦") + "갾" + end.ToString("瑪瑬甼並畺畨畢畤畦");

                if (old_daterange != new_daterange)
                {
                    // The client log entry depends on the update's boolean result. A false return
                    // leaves no trace in either log.
                    if (AppLib.Data.UbsPayroll.ExportAttn_UBSPayroll_UpdateSingleRecord(ucPayroll.lstrTemplateID.ToString(), "⧰⛲⏴⏶", new_daterange))
                    {
                        AppLib.lib.clsFuncs.WriteClientAttendanceLog("⋨⏪⋬⋮⛰Ⅎ⚴⚶❸⏺ⰌⲾℰ", ucPayroll.sTargetID, "⏀⏂⏄⏆⏈❊⏌⏎⎐⎒⏔⒖ⲘⲚ", "ⲠⲢⲤⲠⲨⲪⲬⲮⲰ", old_daterange, new_daterange);
                    }
                }
            }
            catch (Exception ex)
            {
                // A formatting or data-layer exception ends the method here, with no partial log
                // entry.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ⱸⱺⱼⱾⱸⱺⱼ⳦ⳬ⳸ⲺⲼⲾⴀ⥿Ⲽ⎾⏀❂⎄", "⏦ⓨ⊪⒬⚮⚰⊂〴㢶㞸㲺㥼㜾䙀。为抆执", ex.ToString());
            }
        }

        /// <summary>
        /// Writes new_worktime to one field of the template's payroll record without comparing
        /// first, so the caller decides when a change happened. On success the log uses
        /// ucPayroll.oldwot as the previous value, so that field must hold the old value before
        /// this call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void Payroll_SaveChanges(string new_worktime)
        {
            try
            {
                if (AppLib.lib.clsSQL.ExportAttn_Payroll_UpdateSingleRecord(ucPayroll.lstrTemplateID.ToString(), "眸瞺瞼瞾視", new_worktime))
                {
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("脀脂脄脨脆见脈脊脌围脐脖脘脚", ucPayroll.sTargetID, "脠脺脞脢脤脼膐脢脬登脒脰训脠", "腀腂腄腌腆腎腈腊腂腖腌腨腊", ucPayroll.oldwot, new_worktime);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, so the caller cannot tell a failed save from
                // a false return.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "驀駂쑄", "騞騔騖験騢驄껂強驅驄騈騂會呸哬", ex.ToString());
            }
        }

        /// <summary>
        /// Saves the company currently selected in cboCompany. If EditValue is null, ToString
        /// throws, nothing is written, and the error goes to the catch block. On success the log
        /// pairs ucPayroll.oldcompany with the new selection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void Payroll_UpdateCompany()
        {
            try
            {
                if (AppLib.lib.clsSQL.ExportAttn_Payroll_UpdateSingleRecord(ucPayroll.lstrTemplateID.ToString(), "赠赼赾趀趂趄趆", ucPayroll.cboCompany.EditValue.ToString()))
                {
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("逰逾進逤逦通遜遚遄遈逎還遙", ucPayroll.sTargetID, "遆遆遈遲邂還逢遜還遌邐遒邊遌遖", "邀邞邎邐邒邖邔邐邚邦邖邘邦邊迯", ucPayroll.oldcompany, ucPayroll.cboCompany.EditValue.ToString());
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a missing selection, end here and are logged with the
                // module name.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "酃（濧渨澪濦澨潪潼漾瀤気洒", "洎洚洂涤漆渨渪済潢潰潲漢渨温湲", ex.ToString());
            }
        }

        /// <summary>
        /// Writes the new employee number to one payroll field. On a true result it logs
        /// ucPayroll.oldempno as the previous value; no comparison is made here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void Payroll_Update_EmployeeID(string new_empno)
        {
            try
            {
                if (AppLib.lib.clsSQL.ExportAttn_Payroll_UpdateSingleRecord(ucPayroll.lstrTemplateID.ToString(), "낔냖냘냚냜냞", new_empno))
                {
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("胈胊胆胄脜胠脂脤脆脠脊脌脎", ucPayroll.sTargetID, "脐脖脤脰脘脒脠脚脰", "脌腆腈脪脤脶腀腆脚腌腂脆脚", ucPayroll.oldempno, new_empno);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "粄粆粈粊粌糎粐粒糔", "糖糒糄糆粰粆粄糘粂粆粀粄糢糆", ex.ToString());
            }
        }

        /// <summary>
        /// Writes the new user ID to one payroll field. Only a successful update logs it, paired
        /// with ucPayroll.sUid_old as the old value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void Payroll_Update_UserID(string new_userid)
        {
            try
            {
                if (AppLib.lib.clsSQL.ExportAttn_Payroll_UpdateSingleRecord(ucPayroll.lstrTemplateID.ToString(), "섦섲섰셴셶셸", new_userid))
                {
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("뎜뎚뎞덠덖뎢더덜덞던덚덜", ucPayroll.sTargetID, "딎딌딐딎딒디딈딐딎", "돤돦돪돢돦돦돴돮", ucPayroll.sUid_old, new_userid);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "뜶뜸뜺뜾띀띂블띆띈띊댦댤", "댶댲댮댨대댶댲댮등댠댶댪묏", ex.ToString());
            }
        }

        /// <summary>
        /// Writes which employee ID field the payroll export uses. A successful write logs it with
        /// ucPayroll.sEmployeeID_old as the prior value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void Payroll_Update_EmployeeIDField(string new_empfield)
        {
            try
            {
                if (AppLib.lib.clsSQL.ExportAttn_Payroll_UpdateSingleRecord(ucPayroll.lstrTemplateID.ToString(), "앢았압앦앨애앬앮앰앶앲앴앺앷묖", new_empfield))
                {
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("囩囻囹囧囫囯囷囵囻囩囱囶囼囱囯囹", ucPayroll.sTargetID, "困囦囶囲囩囥囱囯囩囩囯囱吐固囥囯", "固囦困囮囫囧囷囵囫囫囵囷囶囶囦囵囧", ucPayroll.sEmployeeID_old, new_empfield);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "노뇐뇜뇸놇놌놬놨놶붚붞붚붐붘붢붤", "붌붆불붒붎붖붘붌붖붌보분붞붌분붔", ex.ToString());
            }
        }

        /// <summary>
        /// Writes the selected-field list as a single text value. On success it logs the change
        /// against ucPayroll.oldselectedfields.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        private void Payroll_Update_SelectedFields(string new_selectedfields)
        {
            try
            {
                if (AppLib.lib.clsSQL.ExportAttn_Payroll_UpdateSingleRecord(ucPayroll.lstrTemplateID.ToString(), "蠔蠖蠚蠐蠒蠎蠔蠆蠂蠄蠊蠌蠎蠐蠒⨔⩶", new_selectedfields))
                {
                    AppLib.lib.clsFuncs.WriteClientAttendanceLog("茳荕荭荿莁莃草莕莵莖荴莬Hx", ucPayroll.sTargetID, "", "莔荶莀莂莄莈莒莀莖莶莒莔荶荰荺荶莔", ucPayroll.oldselectedfields, new_selectedfields);
                }
            }
            catch (Exception ex)
            {
                // As in the other payroll setters, any exception is recorded and swallowed, and
                // the stored value stays as it was.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "蝠蝒虒螀芯螂螃虌虒虞蚼螊螆蚼蚴蚬蚮蚒蛌蚂蚮蚄蚨蚊蚈蚴蚂", "蝒蝀蝈蝆螰螄螖虲虔虈蚲虼蚸蚺蚸蚺虺虜蚼虈蚞蚸蚠蚰蚲蚺蚦蚾蚜虸", ex.ToString());
            }
        }



    }
}

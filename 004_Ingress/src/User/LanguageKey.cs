namespace Ingress.User
{
    /// <summary>The user scheduler screens' label keys; their names are the texts' keys (nameof).</summary>
    public enum LanguageKey
    {
        access_level,
        action,
        action_date_time,
        all_device,
        biodata,
        biometric,
        button_close,
        button_duplicate,
        button_ok,
        cardno,
        chk_scheduler_action,
        click_to_select,
        delete,
        description,
        device,
        enabled,
        face,
        fingerprint,
        group_option,
        group_scheduler,
        include_subdept,
        photo,
        select_all,
        title_user_scheduler,
        transfer_access_group,
        unknown,
        upload,
        user_dept,
        users_detail_view
    }
}

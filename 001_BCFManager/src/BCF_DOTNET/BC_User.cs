namespace BCF_DOTNET
{
    /// <summary>
    /// A project member. Users of a file project are known by e-mail only, so their guid is the
    /// e-mail address.
    /// </summary>
    internal class BC_User
    {
        private readonly BC_Project m_project;
        internal string m_guid, m_email, m_name, m_lastName;
        internal BC_TeamMemberRole m_role = BC_TeamMemberRole.teamMemberRoleEditor;

        internal BC_User(BC_Project project, string guid, string email, string name)
        {
            m_project = project;
            m_guid = guid;
            m_email = email;
            m_name = name;
            m_lastName = string.Empty;
        }

        public string GetGuid() => m_guid;
        public string GetEmail() => m_email;
        public string GetName() => m_name;
        public string GetLastName() => m_lastName;
        public BC_TeamMemberRole GetRole() => m_role;

        /// <summary>A viewer cannot be assigned issues.</summary>
        public bool CanBecomeOwner() => m_role != BC_TeamMemberRole.teamMemberRoleViewer;

        /// <summary>Notifications are sent by the server, so only online project members get them.</summary>
        public bool CanBeNotified() => !m_project.IsFileProject();

        public bool IsOperationAllowed(BC_Operation operation) => m_project.IsOperationAllowed(operation);
    }

    /// <summary>One entry of a value list (types, priorities, milestones, ...).</summary>
    internal class BC_Enumeration
    {
        internal string m_label;
        internal bool m_active;
        internal System.DateTime? m_deadline; // milestones only

        internal BC_Enumeration(string label, bool active = true)
        {
            m_label = label;
            m_active = active;
        }

        public string GetLabel() => m_label;
        public bool IsActive() => m_active;
    }

    /// <summary>An issue field: its label, whether the project uses it and its options.</summary>
    internal class BC_Field
    {
        internal string m_label;
        internal bool m_enabled, m_mandatory;
        internal System.Collections.Generic.List<BC_Enumeration> m_options;
        internal uint m_defaultOption = uint.MaxValue;

        internal BC_Field(string label, System.Collections.Generic.List<BC_Enumeration> options)
        {
            m_label = label;
            m_options = options ?? new System.Collections.Generic.List<BC_Enumeration>();
        }

        public string GetLabel() => m_label;
        public bool IsEnabled() => m_enabled;
        public bool IsMandatory() => m_mandatory;
        public uint GetNumberOfOptions() => (uint)m_options.Count;
        public BC_Enumeration GetOptionByIndex(uint index) => m_options[(int)index];

        /// <summary>uint.MaxValue when the field has no default option.</summary>
        public uint GetDefaultOptionIndex() => m_defaultOption;
    }

    internal class BC_Approver
    {
        internal BC_ApprovalStatus m_status;

        internal BC_Approver(BC_User user) => m_pUser = user;

        public BC_User m_pUser { get; }
    }

    /// <summary>A licence feature as the server reports it; file projects have none active.</summary>
    internal class BC_Feature
    {
        private readonly bool m_active;

        internal BC_Feature(bool active) => m_active = active;

        public bool IsActive() => m_active;
    }
}

namespace Elvizo.IXNEDEX.SAL.DataTypes
{
    /// <summary>
    /// The outcome of the server's check of a flow: whether it passed, its messages, and the
    /// errors tied to a stage or channel of the flow.
    /// </summary>
    public class ValidationResults
    {
        public bool Success { get; set; }

        public string[] Errors { get; set; }

        public ValidationError[] ValidationErrors { get; set; }
    }

    /// <summary>
    /// An error of a stage or a channel (<see cref="validationErrorType.Flow"/>): its label, the
    /// path of the flow it is in ("/" for the top flow, "/outer/inner" for embedded ones) and the message.
    /// </summary>
    public class ValidationError
    {
        public string Label { get; set; }

        public string Flow { get; set; }

        public string Error { get; set; }

        public validationErrorType ErrorType { get; set; }
    }

    /// <summary>What a validation error belongs to: a stage, or a channel between stages.</summary>
    public enum validationErrorType
    {
        Stage,
        Flow,
    }
}

namespace QuadaVia.SecondChance.CommLink
{
    /// <summary>
    /// The outcome of one ApiAccess.ApiCall: the decoded reply in Data, or the error texts.
    /// </summary>
    public class WebResult
    {
        public WebResult(bool isError)
        {
            this.IsError = isError;
        }

        public bool IsError { get; set; }

        public string Message { get; set; }

        public string Status { get; set; }

        public string Description { get; set; }

        public object Data { get; set; }
    }
}

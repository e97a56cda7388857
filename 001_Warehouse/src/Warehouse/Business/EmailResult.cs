/*
 * Five result codes; Success is 0, the other four are failures.
 */
namespace Warehouse.Business
{
    public enum EmailResult
    {
        Success,
        NoSmtpServer,
        NoSender,
        InvalidPort,
        SmtpError
    }
}

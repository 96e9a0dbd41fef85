/*
 * Sends one SMTP e-mail. The constructor builds the message, with an optional copy, and the
 * client, with host, port, SSL and credentials. EnviarEmail sends the message and then disposes
 * it, so each instance sends only once.
 */
using System.Net;
using System.Net.Mail;

namespace Utils.Classes
{
  /// <summary>
  /// Envia um e-mail por SMTP.
  /// </summary>
  public class EmailHelper
  {
    private readonly MailMessage mensagem;
    private readonly SmtpClient smtp;

    public EmailHelper(string deEmail, string deNome, string paraEmail, string copiaEmail, string assunto, string corpo, bool isHtml,
                       MailPriority prioridade, string smtpHost, string smtpUsuario, string smtpSenha, int smtpPorta, bool smtpSSL)
    {
      mensagem = new MailMessage(new MailAddress(deEmail, deNome), new MailAddress(paraEmail));
      // A null or empty copy address adds no CC; MailAddressCollection.Add also accepts several
      // addresses separated by commas.
      if (!string.IsNullOrEmpty(copiaEmail))
        mensagem.CC.Add(copiaEmail);
      mensagem.Subject = assunto;
      mensagem.Body = corpo;
      mensagem.IsBodyHtml = isHtml;
      mensagem.Priority = prioridade;

      smtp = new SmtpClient(smtpHost, smtpPorta);
      smtp.EnableSsl = smtpSSL;
      smtp.Credentials = new NetworkCredential(smtpUsuario, smtpSenha);
    }

    public void EnviarEmail()
    {
      using (mensagem)
        smtp.Send(mensagem);
    }
  }
}

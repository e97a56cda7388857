/*
 * Runs an asynchronous web-service call as if it were synchronous. Run resets state, then on a
 * background task adds the access token and timestamp if asked, encrypts the parameters with a
 * fresh IV and calls the supplied method. It then polls until CompletedHandler records a result or
 * error, or the timeout runs out. CompletedHandler must be wired to the service's completion
 * event, or Run can only end by timeout. The byte-array subclass decrypts or unzips the reply with
 * the IV kept from the same Run.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;
using System.Net;
using Warehouse.Sync.ManageService;
using Warehouse.Sync.FinderService;

namespace Warehouse.Sync
{
  internal class AsyncHelper<TArgs> : AsyncHelper<TArgs, byte[]> where TArgs : System.ComponentModel.AsyncCompletedEventArgs
  {
    public Dictionary<string, string> GetDescryptedResult()
    {
      if (this.result == null)
        return null;

      return SyncHelper.GetDecryptedResult(this.result, this.iv);
    }

    public string GetDecryptedString()
    {
      if (this.result == null)
        return null;

      return SyncHelper.GetDecryptedString(this.result, this.iv);
    }
    public string GetGUnZipString()
    {
      if (this.result == null)
        return null;

      return SyncHelper.GetGUnZipString(this.result, this.iv);
    }

    public string TryGetErrorMessage()
    {
      var r = GetDecryptedString();
      if (String.IsNullOrWhiteSpace(r))
        return null;

      // Captures the "Error" value of a reply shaped like {"Error":"X", ...}; the value cannot
      // contain braces, commas or quotes, so {"Error":"Denied"} yields Denied.
      var m = Regex.Match(r, "\\{\\s*\"Error\"\\s*:\\s*\"(?<code>[^{},\"]+)\".*\\}", RegexOptions.Compiled);

      if (!m.Success)
        return null;

      return m.Groups["code"].Value;
    }

  }

  internal class AsyncHelper<TArgs, TResult> where TArgs : System.ComponentModel.AsyncCompletedEventArgs
  {

    int timeout;
    const int sleepInterval = 70;
    bool error;
    protected TResult result;
    // The IV of the last request, which its reply is encrypted with.
    protected byte[] iv;
    bool finished;
    bool timeoutError;
    Exception lastError;

    public int Timeout
    {
      get { return this.timeout; }
      set { this.timeout = value; }
    }

    public TResult Result => this.result;

    public bool Error => this.error;

    public bool TimeoutError => this.timeoutError;

    public Exception LastError => this.lastError;

    public event EventHandler Pulse;

    public AsyncHelper()
    {
      // Timeout is in seconds: Run adds it as seconds, and the service instances multiply it by
      // 1000.
      this.timeout = SyncConfiguration.Addin.ICManagingDefaultTimeout;
    }

    public void CompletedHandler(object sender, TArgs a)
    {
      if (a.Error != null)
      {
        this.error = true;
        this.lastError = a.Error;
        return;
      }

      // Reads Result by reflection, since TArgs is only known as AsyncCompletedEventArgs; the cast
      // needs that property to hold a TResult.
      this.result = (TResult)a.GetType().GetProperty("Result").GetValue(a, null);
      this.finished = true;
    }

    public void Run(Action<byte[],byte[],byte[]> asyncMethod, Dictionary<string,string> pars = null, bool addAccessToken = true)
    {
      this.error = false;
      this.lastError = null;
      this.result = default(TResult);
      this.finished = false;

      if (pars == null)
        pars = new Dictionary<string, string>();

      ServicePointManager.Expect100Continue = false;
      ServicePointManager.MaxServicePointIdleTime = 5000;

      // The token and timestamp are written into pars inside the task, while Run has already moved
      // on to its wait loop.
      SyncHelper.FireAndForget(() =>
      {
        if(addAccessToken)
        {
          pars["AccessToken"] = SyncConfiguration.Addin.ICAccessToken;
          pars["TimeStamp"] = SyncClient.Now.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
        }
        // The new IV is stored in the iv field, so the subclass's decrypt helpers apply to the
        // reply of the latest Run.
        var encIV = SyncHelper.GetEncryptedIV(out this.iv);
        var encKey = SyncHelper.GetEncryptedKey();
        var encPars = SyncHelper.GetEncryptedParams(pars, this.iv);

        asyncMethod(encIV, encKey, encPars);

        return ;
      });

      var time = DateTime.Now.AddSeconds(this.timeout);
      // Pulse fires about every 70 ms while waiting; a 30-second timeout gives at most about 428
      // pulses.
      while ((time > DateTime.Now) && (!this.finished && !this.error))
      {
        this.OnPulse();
        Thread.Sleep(sleepInterval);
      }

      if (this.finished || this.error)
        return;

      // Neither completion nor error arrived before the deadline, so Error is set as well, and
      // callers checking only Error see the timeout.
      this.error = true;
      this.timeoutError = true ;
    }

    private void OnPulse()
    {
      var handler = this.Pulse;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    public Warehouse.Sync.ManageService.Manage GetManagingInstance()
    {
      return new Warehouse.Sync.ManageService.Manage()
      {
        Url = SyncConfigurationBase.ManageServiceUrl,
        Timeout = this.timeout * 1000
      };
    }

    public Warehouse.Sync.FinderService.Finder GetFinderInstance()
    {
      return new Warehouse.Sync.FinderService.Finder()
      {
        Url = SyncConfigurationBase.FinderServiceUrl,
        Timeout = timeout * 1000
      };
    }

  }
}

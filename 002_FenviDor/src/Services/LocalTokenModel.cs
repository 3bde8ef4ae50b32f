namespace FenviDor.Services
{
     /// <summary>
     /// Token values are kept as plain strings; the expiry is not parsed into a date here.
     /// </summary>
     public class LocalTokenModel
     {
         /// <summary>
         /// 用户登录 Token
         /// </summary>
         public string AccessToken { get; set; }
         /// <summary>
         /// 版本
         /// </summary>
         public string TokenType { get; set; }

         /// <summary>
         /// Token过期时间
         /// </summary>
         public string ExpiresTime { get; set; }

     }
}

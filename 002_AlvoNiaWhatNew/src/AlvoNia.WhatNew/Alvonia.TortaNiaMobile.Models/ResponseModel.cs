/*
 * A generic JSON envelope carries a status flag, a message and a payload of any reference type
 * under "object". Tipo maps the "tipo" and "nombre" JSON fields to Type and Name.
 */
using Newtonsoft.Json;
using Alvonia.TortaNiaMobile.Models.ViewModel;
using System;

namespace Alvonia.TortaNiaMobile.Models
{
    public class ResponseModel<T> where T:class
    {
        [JsonProperty("status")]
        public bool Status { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("object")]
        public T Object { get; set; }

        public ResponseModel()
        {

        }
    }
    public class Tipo
    {
        [JsonProperty("tipo")]
        public int Type { get; set; }
        
        [JsonProperty("nombre")]
        public string Name { get; set; }
    }
}

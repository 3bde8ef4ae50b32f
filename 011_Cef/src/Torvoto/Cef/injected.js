// Script of the V8 extension "fried/cef/webhost": the page's bridge to the host.
//   webhost.sendMessage(name, [args])          sends a process message to the browser process
//   webhost.setMessageCallback(name, callback)  calls callback(name, args...) for each message of that name from the host
//   webhost.removeMessageCallback(name)
var webhost;
if (!webhost)
  webhost = {};
(function () {
  webhost.sendMessage = function (name, args) {
    native function sendMessage();
    return args === undefined ? sendMessage(name) : sendMessage(name, args);
  };
  webhost.setMessageCallback = function (name, callback) {
    native function setMessageCallback();
    return setMessageCallback(name, callback);
  };
  webhost.removeMessageCallback = function (name) {
    native function removeMessageCallback();
    return removeMessageCallback(name);
  };
})();

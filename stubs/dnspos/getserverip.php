<?php
// Stand-in for the DNS server: to a POST with brand, state and publicnetwork it answers
// with its own address, "address:port$$$", as clt.getRootpath.setConfigIP parses it.
if (isset($_POST['brand'], $_POST['state'], $_POST['publicnetwork']))
{
    echo $_SERVER['SERVER_NAME'] . ':' . $_SERVER['SERVER_PORT'] . '$$$';
}
else
{
    echo 'ERROR';
}
